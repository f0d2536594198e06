/*
 * Report export formats. Each attribute pairs a display text with a short code, and PDF and PPT
 * also name their export web method.
 */
using Welravia.Library.Utils;

using WebApplication.Utils;
using Controller;
using Base.Business.Entities;

namespace Controller
{
	public enum enCReportExportType
	{
		/// <summary>
		/// No export type allowable
		/// </summary>
		[CAttributeReportExportType("", "")] None,
		[CAttributeReportExportType("PDF", "PDF", CWebMethods.WEB_METHOD_EXPORT_PDF)] PDF,
        [CAttributeReportExportType("Power Point", "PPT", CWebMethods.WEB_METHOD_EXPORT_PPT)] PPT
    }
}
