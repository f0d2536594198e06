/*
 * Builds a planner map slide deck from a template presentation. Export runs Populate, optionally
 * adds a slide holding the "WorldMap" chart image, adds one or more status legend slides, removes
 * the original template slides from the end of the deck and saves the result as PPT. The legend
 * takes one of two forms. In the table form a table template is rendered and then restyled by
 * configureLegendSlide. In the fixed-box form a slide is cloned from the template slide that
 * PopulateSlideTemplateToken recorded for the LEGEND token during Populate. legendItemIndex
 * carries the position in the status list across every slide one rendered legend table spills
 * onto.
 */
using Welravia.Library.Utils;
using Project10.Business.Entities;
using Project10.Service.Client;
using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Drawing;
using System.Linq;
using Aspose.Slides;
using Aspose.Slides.Export;

public class CPlannerMapPresentationBuilder10 : CPresentationBuilder10
{
    #region [Properties ...]

    /// <summary>
    /// Selects the table legend when true. Export overwrites it from LegendTemplateSlideIndex, so a
    /// value set before Export has no effect.
    /// </summary>
    public bool IsTableLegendFormat { get; set; }

    /// <summary>
    /// Zero-based position of the template slide that carries the LEGEND token, or -1 when Populate
    /// found no such slide.
    /// </summary>
    protected int LegendTemplateSlideIndex { get; set; }

    /// <summary>
    /// Index of the next status whose colour configureLegendSlide will apply. It is shared across
    /// the continuation slides of one legend table.
    /// </summary>
    private int legendItemIndex;

    #endregion

    #region [Constructor ...]

    public CPlannerMapPresentationBuilder10(string mTemplateFilePath, string mLicenseFilePath)
        : base(mTemplateFilePath, mLicenseFilePath)
    {
        IsTableLegendFormat = true;
        LegendTemplateSlideIndex = -1;
    }

    #endregion

    #region [Internal Methods ...]

    /// <summary>
    /// Copies the handler's planner status list for enCETriState.Yes into a new list that callers
    /// can index by position.
    /// </summary>
    private CEStatus10s getStatusList()
    {
        var returnList = new CEStatus10s();

        returnList.AddRange(((CProjectHandler10)CAppManager.ProjectHandler).PlannerStatusList(enCETriState.Yes));

        return returnList;
    }

    /// <summary>
    /// Adds the legend after the slide at offset and moves offset on to the last slide it added.
    /// The table form pairs statuses two per row, each status taking a "HEX" placeholder cell and a
    /// name cell, so 5 statuses give 3 rows, the last holding one pair.
    /// </summary>
    private void addStatusLegendSlide(ref int offset)
    {
        //get list of all enabled statuses:
        var itemList = getStatusList();

        //create table template slide:
        Slide newSlide = null;
        if (IsTableLegendFormat)
        {
            var legend = getDefaultTableTemplate("TblStatusLegend");
            legend.ApplySlideOffset = true;

            //populate table template:
            {
                int cnt = itemList.Count;

                // Steps two statuses at a time. The inner bound j < cnt stops the last row early
                // when the count is odd.
                for (var i = 0; i < cnt; i += 2)
                {
                    var row = legend.AddEmptyRow(enCTableRowType.Data);

                    for (var j = i; j < i + 2 && j < cnt; j++)
                    {
                        var item = itemList[j];

                        //add color block cell:
                        row.AddCell("HEX");

                        //add desc/name cell:
                        row.AddCell(item.Name);
                    }
                }
            }

            //clone:
            newSlide = cloneTemplateSlide(enCSlideTemplateType10.Content, offset, null, ref offset);

            //render:
            var initialOffset = offset;
            // Render may split the table over several slides and advance offset. Each continuation
            // slide from initialOffset + 1 to offset is then restyled in turn.
            Render(ref newSlide, null, legend, ref offset);

            //configure:
            legendItemIndex = 0;
            configureLegendSlide(newSlide, itemList);
            // legendItemIndex is not reset inside this loop, so colours continue from where the
            // previous slide stopped.
            for (int i = initialOffset + 1; i <= offset; i++)
            {
                newSlide = Presentation.Slides[i];
                configureLegendSlide(newSlide, itemList);
            }

            return;
        }

        //get number of slides needed:
        int numSlidesDown = 0;
        int displayCount = 0;
        if (itemList.Count > 0)
        {
            // Each fixed slide holds 22 boxes. With 23 statuses the slide count is Ceiling(23/22)
            // = 2, and with 22 it is 1. An empty list leaves 0, so no legend slide is added.
            numSlidesDown = (int)Math.Ceiling(Math.Max((double)itemList.Count / (double)22, 1));
        }

        //configure each slide:
        for (int j = 0; j < numSlidesDown; j++)
        {
            // The source slide is located from the end of the deck, because the template slides
            // stay after the generated slides until Export removes them.
            newSlide = cloneSlide(++offset, Presentation.Slides.Count - NumSlidesTemplatePresentation + LegendTemplateSlideIndex + 1);

            //configure 22 boxes per slide:
            for (int i = 0; i < 22; i++)
            {
                // Boxes are found by numbered tokens 1 to 22 on the freshly cloned slide.
                var colorBox = newSlide.FindShape(String.Format("%%STATUS_BANNER_{0}%%", (i + 1)));
                var textBox = newSlide.FindShape(String.Format("%%STATUS_{0}%%", (i + 1)));

                // Unused box pairs are removed, so the last slide shows only the remaining
                // statuses.
                if (displayCount < itemList.Count)
                {
                    var item = itemList[displayCount];

                    //set description:
                    textBox.TextFrame.Paragraphs[0].Portions[0].Text = CLibraryUtils.ForceString(item.Name);

                    //set color:
                    var color = Color.Transparent;
                    // A BannerHex that ColorTranslator cannot parse leaves the box transparent
                    // instead of stopping the export.
                    try
                    {
                        color = ColorTranslator.FromHtml(item.BannerHex);
                    }
                    catch (Exception) { }

                    colorBox.FillFormat.Type = Aspose.Slides.FillType.Solid;
                    colorBox.FillFormat.ForeColor = color;

                    displayCount++;
                }
                else
                {
                    newSlide.Shapes.Remove(colorBox);
                    newSlide.Shapes.Remove(textBox);
                }
            }
        }

    }

    #endregion


    #region [Export ...]

    /// <summary>
    /// Renders all slides as a powerpoint document and exports it to the supplied filepath.
    /// </summary>
    /// <param name="filePath">Export filepath.</param>
    /// <returns>Export filepath.</returns>
    public override string Export(string filePath)
    {
        string strReturn = filePath;

        // With no loaded presentation nothing is generated or saved, and the path is still
        // returned.
        if (Presentation != null)
        {
            //reset lookup:
            LookupCache = null;

            //populate presentation:
            Populate();

            //configure template type if template contains new legend slide:
            var offset = (LegendTemplateSlideIndex < 0) ? 0 : 1;
            // The table legend is used only when the template had no LEGEND slide.
            IsTableLegendFormat = (offset == 0);

            //append/add if map exists:
            Slide newSlide = null;
            int newOffset = 0;
            // newOffset starts at 0, so the map slide, when present, comes first and the legend
            // follows it. The map image fills 87% of the slide in each direction.
            if (ChartFileLookup != null && ChartFileLookup.ContainsKey("WorldMap"))
            {
                //configure new slide for map:
                var mapimage = new CImageTemplate10("map", ChartFileLookup["WorldMap"]);
                mapimage.ApplySlideOffset = true;
                mapimage.SetBoxRatio(0.87f, 0.87f);

                newSlide = cloneTemplateSlide(enCSlideTemplateType10.Content, newOffset, null, ref newOffset);

                Render(ref newSlide, null, mapimage, ref newOffset);
            }


            //add new status legend slide:
            addStatusLegendSlide(ref newOffset);

            //remove original template slides:
            int cnt = Presentation.Slides.Count;
            // Removes the last NumSlidesTemplatePresentation slides, counting down from the final
            // position. Aspose slide positions are 1-based, so cnt starts at Slides.Count.
            for (int i = 0; i < NumSlidesTemplatePresentation; i++)
            {
                //remove source slide from Presentation:
                newSlide = Presentation.GetSlideByPosition(cnt);
                Presentation.Slides.Remove(newSlide);
                cnt--;
            }


            //export:
            Presentation.Save(filePath, SaveFormat.Ppt);
        }

        return strReturn;
    }
    #endregion

    #region [Configure Methods ...]

    /// <summary>
    /// Restyles one legend table. Every row is set to 1 cm and every fill to transparent. Even
    /// columns become 0.25 cm colour blocks and odd columns become 11 cm descriptions. An
    /// even-column cell reading "HEX" takes the colour of the next status and has its text blanked.
    /// The last row is then deleted.
    /// </summary>
    public void configureLegendSlide(Slide slide, CEStatus10s list)
    {
        Table legendTable = null;

        //find and set legend table:
        legendTable = slide.FindShape("TblStatusLegend") as Table;

        if (legendTable != null)
        {
            int rowCnt = legendTable.RowsNumber;
            int colCnt = legendTable.ColumnsNumber;
            int itemCount = legendItemIndex;

            for (int i = 0; i < rowCnt; i++)
            {
                //set 1cm rows:
                legendTable.SetRowHeight(i, ConvertFromCM(1));
                for (int j = 0; j < colCnt; j++)
                {
                    var cell = legendTable.GetCell(j, i);

                    //remove backcolor:
                    cell.FillFormat.Type = Aspose.Slides.FillType.Solid;
                    cell.FillFormat.ForeColor = Color.Transparent;

                    //each even is color block:
                    if (j % 2 == 0)
                    {
                        //set color block width = 0.25cm:
                        legendTable.SetColumnWidth(j, ConvertFromCM(0.25));

                        //set background color ...
                        //set hex string
                        var text = CLibraryUtils.ForceString(cell.TextFrame.Text);
                        // Only "HEX" cells consume a status, so an empty cell in a short final row
                        // does not advance the index.
                        if (text.Equals("HEX"))
                        {
                            var item = list[itemCount++];
                            var bannerHex = item.BannerHex;
                            var color = Color.Transparent;
                            try
                            {
                                color = ColorTranslator.FromHtml(bannerHex);
                            }
                            catch (Exception) { }

                            cell.FillFormat.Type = Aspose.Slides.FillType.Solid;
                            cell.FillFormat.ForeColor = color;
                        }

                        cell.TextFrame.Paragraphs[0].Portions[0].Text = " ";
                    }
                    else
                    {
                        //set description block 11.0cm:
                        legendTable.SetColumnWidth(j, ConvertFromCM(11));
                    }
                }
            }

            // Saved so that the next continuation slide resumes at the following status.
            legendItemIndex = itemCount;

            //remove last seperator cell:
            legendTable.DeleteRow(rowCnt - 1);
        }
    }

    /// <summary>
    /// Produces a table template named by id, or unnamed when id is null. It has 1 cm rows, covers
    /// 90% × 75% of the slide and uses the small font.
    /// </summary>
    protected override CTableTemplate10 getDefaultTableTemplate(string id)
    {
        CTableTemplate10 template = null;
        if (id != null)
        {
            template = new CTableTemplate10(id);
        }
        else
        {
            template = new CTableTemplate10();
        }

        template.RowHeight = ConvertFromCM(1);
        template.SetBoxRatio(0.9f, 0.75f);
        template.FontSize = enCSlideTextFontSize10.Small;

        return template;
    }

    /// <summary>
    /// Gives the legend table shape alternative text equal to its template ID, which FindShape in
    /// configureLegendSlide uses to locate it on each slide. Other template IDs are left untouched.
    /// </summary>
    public override void ProcessElement(Shape shape, Slide slide, CAccessPlanSlideDetail10 slideDetail, CShapeTemplateBase10 shapeTemplate, CShapeRenderConfigBase10 config)
    {
        //set alt text for xtract:
        switch (shapeTemplate.ID)
        {
            case "TblStatusLegend":
                shape.AlternativeText = shapeTemplate.ID;
                break;
        }
    }

    /// <summary>
    /// Base token handling runs first. SlidePosition is 1-based, so subtracting one stores a
    /// zero-based index.
    /// </summary>
    protected override void PopulateSlideTemplateToken(string token, Slide slide)
    {
        base.PopulateSlideTemplateToken(token, slide);

        //extract tokens:
        token = CLibraryUtils.ForceString(token);
        switch (token)
        {
            case "LEGEND":
                LegendTemplateSlideIndex = slide.SlidePosition - 1;
                break;
        }
    }
    #endregion
}
