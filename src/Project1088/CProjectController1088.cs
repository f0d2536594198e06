/*
 * Project web service controller that sends the contact form as a templated email and turns
 * caller-supplied HTML into a PDF with Aspose.Words. ContactUs fills one template token with an
 * HTML table built from the form fields. It reports the outcome as a bool and logs failures
 * instead of throwing. GeneratePDFReport applies a license, loads a Word template, inserts the
 * HTML inside a fixed page head, tightens table and paragraph layout, and returns the saved PDF
 * bytes. Both methods read shared settings from CAppManager, and the project handler is fetched
 * from CAppManager.ProjectHandler on every access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Mail;
using System.Web.Services;
using Welravia.Library.Utils;
using Base.Business.Entities;
using WebApplication.Utils;
using Project1088.Business.Entities;
using Controller;
using Base.Business.Utils;
using Newtonsoft.Json;
using Base.Business.Utils.Calculation;
using Project1088.Service.Data;
using Welravia.Web.Utils;
using System.IO;
using Aspose.Words;
using Aspose.Words.Fonts;
using Aspose.Words.Saving;
using Aspose.Words.Tables;

namespace Project1088
{
	public class CProjectController1088 : CControllerBase
	{
		/// <summary>
		/// The cast throws InvalidCastException if CAppManager.ProjectHandler holds a handler of
		/// another type.
		/// </summary>
		public CProjectHandler1088 ProjectHandler
		{
			get { return (CProjectHandler1088)CAppManager.ProjectHandler; }
		}

		#region WEB Methods
		
		/// <summary>
		/// Returns true only when the whole sequence finishes without an exception. A failure in
		/// loading the template, formatting the rows or sending is logged and yields false, so the
		/// web service caller never receives the exception.
		/// </summary>
		[WebMethod(EnableSession = false)]
		public bool ContactUs(string email, string name, string subject, string message)
		{
			bool success = false;

			try
			{
				// The template is loaded first so that the token, subject and recipient set below
				// apply to its content.
				CEmailDetail emailDetail = ProjectHandler.EmailPopulateDetailFromTemplate("TemplateEmailContactForm.html");				
				StringBuilder sbRows = new StringBuilder();
				// Each entry becomes one table row, with the key as the bold label cell and the
				// value as the grey value cell. The site URL is added as a fifth row after the
				// four form fields.
				Dictionary<string, string> dictRows = new Dictionary<string, string>();

				dictRows.Add("Email", email);
				dictRows.Add("Name", name);
				dictRows.Add("Subject", subject);
				dictRows.Add("Message", message);
				dictRows.Add("URL", CAppManager.SiteURL);

				//Format the table content
				foreach (string key in dictRows.Keys)
				{
					// Only the Message value is encoded with the two extra flags turned on, so the
					// free-text field is encoded differently from the single-line fields. Both the
					// label and the value are HTML-encoded before they go into the row markup.
					bool doPreservePositionTags = "Message".Equals(key);

					sbRows.Append(String.Format("<tr>   <td valign='top'><b>{0}</b></td>   <td valign='top' style='color: #666666;'>{1}</td></tr>",
						key.HtmlEncode(), dictRows[key].HtmlEncode(doPreservePositionTags, innerLineBreakToken: doPreservePositionTags)));
				}

				emailDetail.AddToken("%%CONTACT_CONTENT_ROWS%%", sbRows.ToString());
				emailDetail.Subject = "Contact Us";
				emailDetail.ToEmail = CAppManager.ContactUsEmail;
				// Token replacement must come after AddToken and before sending. Otherwise the row
				// placeholder stays unreplaced in the message that goes out.
				emailDetail.ReplaceMessageTokens();
				emailDetail.SendApplicationEmail();

                success = true;
			}
			catch (Exception ex)
			{
                CUtils.Log(ex, isLogItem: true);
                success = false;
			}

			return success;
		}

        /// <summary>
        /// Builds a PDF from the given HTML fragment and returns its bytes. Unlike ContactUs, an
        /// error during rendering or saving is rethrown to the web service caller.
        /// </summary>
        [WebMethod(EnableSession = false)]
        public byte[] GeneratePDFReport(string html)
        {
            // If applying the license throws, the caller's HTML is replaced with the exception
            // message and stack trace. Rendering then continues, so the PDF is still produced but
            // shows that error text instead of the report.
            try
            {

                var licenseString = "<License>ASPOSE_WORDS_LICENSE_PLACEHOLDER</License>";
                byte[] byteArray = Encoding.ASCII.GetBytes(licenseString);
                var licenseStream = new MemoryStream(byteArray, false);

                var licenseToApply = new Aspose.Words.License();
                licenseToApply.SetLicense(licenseStream);
            }
            catch (Exception e)
            {
                html = e.Message + "\n\n" + e.StackTrace;
            }

            string licensePath = string.Format("{0}app\\", CAppManager.WebsitePathBase);
            string templateFile = "Template.docx";
            string filenameTemplate = System.Web.HttpContext.Current.Server.MapPath(string.Format("~/{0}{1}", CAppManager.ProjectResourcesPath, templateFile));
            string pdfPath = System.Web.HttpContext.Current.Server.MapPath(string.Format("~/{0}/FS-Albert", CAppManager.ProjectResourcesPath));

            // The Word template supplies the starting document. The builder created on it starts
            // at the beginning of the document, which is where the HTML is inserted.
            Document doc = new Document(filenameTemplate);
            DocumentBuilder docBuilder = new DocumentBuilder(doc);
            MemoryStream outputStream = new MemoryStream();

            try
            {

                // The fragment is wrapped in a full HTML page. Its style block declares the font
                // face and the table, header and hidden-element classes that the caller's markup
                // can use.
                string htmlString = @"<!DOCTYPE html> <head> <title>LANBEREX - Estimating the Burden of Drug Resistance</title> <style type=""text/css"">  @font-face {  font-family: ""FS-Albert"";  src: url(""FS-Albert.ttf"");  } .d-none { display: none; }  .myTable td { padding: 0 5px; } .myTable > tbody > tr > td { border: 1px solid black; } .myTable2 tr td:not(:last-child) { border-right: 1px solid black;  } .pheader p { font-size: 20px; font-weight: bold; width: 100%; background-color: #F27707; color: white; padding: 5px; }  </style> </head> <body>";
                htmlString += html + "</body></html>";

                

                // FontSettings.DefaultInstance is shared across the process. The default font and
                // the non-recursive Windows fonts folder set here therefore also apply to any
                // document rendered later in the same process.
                FontSettings.DefaultInstance.DefaultFontName = "FSAlbert";
                FontSettings.DefaultInstance.SetFontsFolder(@"C:\Windows\Fonts", false);
                doc.FontInfos.EmbedTrueTypeFonts = true;
                doc.FontInfos.EmbedSystemFonts = true;

                // Automatic spacing is switched off in favour of a fixed 0.25 points before and
                // after each paragraph. InsertHtml is called with useBuilderFormatting set to
                // true, so these paragraph settings and the font name become the base formatting
                // of the inserted content.
                docBuilder.ParagraphFormat.SpaceBeforeAuto = false;
                docBuilder.ParagraphFormat.SpaceAfterAuto = false;
                docBuilder.ParagraphFormat.SpaceAfter = 0.25;
                docBuilder.ParagraphFormat.SpaceBefore = 0.25;

                docBuilder.Font.Name = "FSAlbert";
                docBuilder.InsertHtml(htmlString, true);
                docBuilder.Font.Name = "FSAlbert";

                int tabCount = doc.FirstSection.Body.Tables.Count;

                // Only tables in the first section's body are adjusted. Their padding and cell
                // spacing are set to zero and every cell is aligned to the top.
                foreach (Table t in doc.FirstSection.Body.Tables)
                {
                    t.TopPadding = 0;
                    t.BottomPadding = 0;
                    t.CellSpacing = 0;

                    foreach (Row r in t.Rows)
                    {
                        foreach (Cell c in r.Cells)
                        {
                            c.CellFormat.VerticalAlignment = CellVerticalAlignment.Top;
                        }
                    }
                }

                PdfSaveOptions options = new PdfSaveOptions();
                // EmbedFullFonts embeds complete font files instead of the subsets of characters
                // used.
                options.EmbedFullFonts = true;
                options.FontEmbeddingMode = PdfFontEmbeddingMode.EmbedNonstandard;

                doc.Save(outputStream, options);
            }
            catch (Exception e)
            {
                // A fresh stream receives the error message, then the original exception is
                // rethrown. The empty inner catch keeps a failure while writing the message from
                // replacing that exception.
                try
                {
                    outputStream = new MemoryStream();
                    using (StreamWriter writer = new StreamWriter(outputStream))
                    {
                        writer.WriteLine(e.Message);
                        writer.Flush();
                        outputStream.Position = 0;
                    }
                }
                catch 
                { }
                throw;
            }

            // ToArray copies the whole stream regardless of the current position.
            return outputStream.ToArray();
        }

		#endregion

		#region Controller Methods
		#endregion

		#region Non-Web Methods
		#endregion
		#region Report Handler
		#endregion
	}
}
