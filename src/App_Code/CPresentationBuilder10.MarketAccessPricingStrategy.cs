/*
 * Builds the content of several access-plan slides from this.ExportItem. Each populate_ method
 * reads one set of plan data and swaps a null array or entity for an empty one. It then fills
 * table or text templates with header and data rows and passes them to Render or RenderGroup.
 * Groups stacked on one slide are chained through the CShapePosition10 that RenderGroup returns:
 * the first heading uses the slide offset and each later heading is set to the previous group's
 * returned position. Methods needing more room call cloneTemplateSlide before continuing, and
 * every method returns the itemCount that the render and clone calls accumulate by ref.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using Welravia.Library;
using Welravia.Library.Utils;
using Welravia.Library.UI;
using Welravia.Web.Base;
using Welravia.Web.Controls;
using Welravia.Web.Utils;
using Welravia.Web.Base.Layout;
using Welravia.Business.Entities;
using BaseCollections = System.Collections;
using GenericCollections = System.Collections.Generic;
using Project10.Business.Entities;
using DTO;


	public partial class CPresentationBuilder10
	{
		
		#region "Internal Data Populators"

		/// <summary>
		/// Renders the four overview categories as stacked heading-plus-table groups on the given
		/// slide and returns the accumulated item count.
		/// </summary>
		private int populate_MarketAccessOverview(Aspose.Slides.Slide slide, CESection10 section, CAccessPlanSlideDetail10 slideDetail)
		{
			int itemCount = 0;
			CEAccessPlanMarketAccessOverview10[] overviews = this.ExportItem.MarketAccessOverviews;
			
			// Each entry pairs the category ID used to filter overviews with the subheading shown
			// above its table, and list order sets the top-to-bottom order on the slide.
			List<CSectionDataItemBase10<enCEOverviewCategory10>> printLists = 
				new List<CSectionDataItemBase10<enCEOverviewCategory10>>();
			printLists.Add(new CSectionDataItemBase10<enCEOverviewCategory10>(enCEOverviewCategory10.Strength, "Strengths (Internal)"));
			printLists.Add(new CSectionDataItemBase10<enCEOverviewCategory10>(enCEOverviewCategory10.Weakness, "Weaknesses (Internal)"));
			printLists.Add(new CSectionDataItemBase10<enCEOverviewCategory10>(enCEOverviewCategory10.Opportunity, "Opportunities (External)"));
			printLists.Add(new CSectionDataItemBase10<enCEOverviewCategory10>(enCEOverviewCategory10.Threat, "Threats (External)"));
			
			CShapePosition10 yOffset = null;
			// A missing overview array becomes empty, so every category still renders its heading
			// and a table without data rows.
			if (overviews == null)
				overviews = new CEAccessPlanMarketAccessOverview10[0];
			
			foreach (CSectionDataItemBase10<enCEOverviewCategory10> _option in printLists)
			{
				List<object> subItemGroup = new List<object>();
				
				// A fresh template is fetched per category so rows from one category never carry
				// into the next table.
				CTableTemplate10 tableTemplate = getDefaultTableTemplate("Tbl_SWOT");
				
				CTextTemplate10 tableHeading = new CTextTemplate10(_option.Text);
				tableHeading.TextType = enCTextTemplateType10.Subheading;
				
				// yOffset is null only on the first pass; afterwards it holds the position
				// RenderGroup returned for the previous group, so each heading sits below the
				// table before it.
				if (yOffset == null)
				{
					// first element
					tableHeading.ApplySlideOffset = true;
				} else
				{
					// second etc., so render to a location defined by the last element
					tableHeading.SetPosition(yOffset);
				}
				
				// The heading takes the table's slide width share and a tenth of the height,
				// keeping heading and table the same width.
				tableHeading.SetBoxRatio(tableTemplate.SlidePctWidth, 0.1f);
				
				// Matching compares the stored integer category with the enum cast to int, so an
				// overview whose ID matches none of the four categories is never printed.
				IEnumerable<CEAccessPlanMarketAccessOverview10> dataRows = overviews.Where(o => o.OverviewCategoryID == (int)_option.ID);
				
				// Numbering restarts at 1 for each category; for example, three items in the last
				// category are numbered 1, 2, 3 regardless of how many rows came before.
				int recordCounter = 1;
				foreach (CEAccessPlanMarketAccessOverview10 dataRow in dataRows)
				{
					CTableTemplateRow10 rowData = tableTemplate.AddEmptyRow(enCTableRowType.Data);
					rowData.AddCell(recordCounter.ToString());
					rowData.AddCell(CLibraryUtils.ForceString(dataRow.Name));
					
					
					recordCounter++;
				}
				
				subItemGroup.Add(tableHeading);
				subItemGroup.Add(tableTemplate);
				// The returned position is kept for the next category's heading.
				yOffset = RenderGroup(ref slide, slideDetail, subItemGroup, ref itemCount);
			}
			
			return itemCount;
		}

		/// <summary>
		/// Builds a single value-message table with a two-row header and one data row per message,
		/// mapping level and importance IDs to labels.
		/// </summary>
		private int populate_PayerValueProposition(Aspose.Slides.Slide slide, CESection10 section, CAccessPlanSlideDetail10 slideDetail)
		{
			int itemCount = 0;
			CEAccessPlanValueMessage10[] dataRows = this.ExportItem.PlanValueMessages;
			
			Dictionary<int, string> levelMap = new Dictionary<int, string>();
			Dictionary<int, string> importanceMap = new Dictionary<int, string>();
			
			CTableTemplate10 tableTemplate = getDefaultTableTemplate("Tbl_ValueMessage");
			if (dataRows == null)
				dataRows = new CEAccessPlanValueMessage10[0];
			
			tableTemplate.IsCallback = true;
			// The table is the only item on the slide, so it is placed by the slide offset rather
			// than a chained position.
			tableTemplate.ApplySlideOffset = true;
			
			// Acceptance levels are expected to be 1 to 5; the dictionary indexer throws
			// KeyNotFoundException for any other non-null ID, such as 6.
			levelMap.Add(1, "Very low");
			levelMap.Add(2, "Low");
			levelMap.Add(3, "Moderate");
			levelMap.Add(4, "High");
			levelMap.Add(5, "Very high");
			
			// Importance IDs are expected to be 1 to 3 and are looked up the same way as the
			// acceptance levels.
			importanceMap.Add(1, "Not important");
			importanceMap.Add(2, "Nice to have");
			importanceMap.Add(3, "Highly critical");
			
			// The first header row carries the group title over the three importance columns,
			// padded with two empty cells so both header rows have six cells.
			CTableTemplateRow10 headerData = null;
			headerData = tableTemplate.AddEmptyRow(enCTableRowType.Header);
			headerData.AddCell("Value Messages (Clinical / Economic)");
			headerData.AddCell("Level of Acceptability of Current Evidence Base?");
			headerData.AddCell("Any Evidence Gaps (Clinical, Economic)?");
			headerData.AddCell("Importance of Filling the Evidence Gap for the Different Market Access Components");
			headerData.AddCell("");
			headerData.AddCell("");
			
			// The second header row leaves the first three columns blank and names the three
			// importance sub-columns under the group title.
			headerData = tableTemplate.AddEmptyRow(enCTableRowType.Header);
			headerData.AddCell("");
			headerData.AddCell("");
			headerData.AddCell("");
			headerData.AddCell("Price");
			headerData.AddCell("Access");
			headerData.AddCell("Reimbursement");
						
            // cellCount comes from the second header row, six cells, and sets how many cells each
            // data row gets.
            int cellCount = headerData.Cells.Count;

			foreach (CEAccessPlanValueMessage10 itemData in dataRows)
			{
				CTableTemplateRow10 rowData = tableTemplate.AddEmptyRow(enCTableRowType.Data);
				
				for (int i = 0; i < cellCount; i++)
				{
					string _cellData = "";
					switch (i)
					{
						// Columns 0 and 2 copy raw text; a null Name or EvidenceGap reaches
						// AddCell as is, since ForceString is not applied in this table.
						case 0:
							_cellData = itemData.Name;
							break;
						// A null level leaves the cell empty; level 4, for example, prints "High".
						case 1:
							int? levelId = itemData.EvidenceAcceptanceLevelID;
							if (levelId.HasValue && levelId.HasValue)
								_cellData = levelMap[levelId.Value];
							break;
						case 2:
							_cellData = itemData.EvidenceGap;
							break;
						// Columns 3 to 5 share one lookup in which the column index picks the
						// price, access or reimbursement field; column 4 with
						// AccessImportanceLevelID 3 prints "Highly critical".
						case 3:
						case 4:
						case 5:
							int? impLevelId = null;
							
							if (i == 3)
							{
								impLevelId = itemData.PriceImportanceLevelID;
							} else if (i == 4)
							{
								impLevelId = itemData.AccessImportanceLevelID;
							} else if (i == 5)
							{
								impLevelId = itemData.ReimbursementImportanceLevelID;
							}
							
							if (impLevelId.HasValue && impLevelId.HasValue)
								_cellData = importanceMap[impLevelId.Value];
							break;
					}
					rowData.AddCell(_cellData);
				}
				
			}
			
			// Render is called once, after every row has been added.
			Render(ref slide, slideDetail, tableTemplate, ref itemCount);
			
			return itemCount;
		}
		
		/// <summary>
		/// Renders a launch-period group and a maintenance-period group, each a subheading with the
		/// period's years above a scenario table.
		/// </summary>
		private int populate_PossibleAlternativeScenario(Aspose.Slides.Slide slide, CESection10 section, CAccessPlanSlideDetail10 slideDetail)
		{
			int itemCount = 0;
			
			CEAccessPlanPeriodScenario10[] dataItemsScenarios = this.ExportItem.PlanPeriodScenarios;
			
			CEAccessPlanPeriodTimeline10[] dataItemsTimeframe = this.ExportItem.PlanPeriodTimelines;
			
			if (dataItemsScenarios == null)
				dataItemsScenarios = new CEAccessPlanPeriodScenario10[0];

			if (dataItemsTimeframe == null)
				dataItemsTimeframe = new CEAccessPlanPeriodTimeline10[0];
			
			// Render a dedicated table for Launch Period and Maintenance Period
			CTableTemplate10 tableTemplateLaunch = getDefaultTableTemplate("Tbl_Launch");
			// Both templates are created before the loop and chosen by period type inside it.
			CTableTemplate10 tableTemplateMaintenance = getDefaultTableTemplate("Tbl_Maintenance");
			
			enCEPeriodType10[] periodTypes = { enCEPeriodType10.Launch, enCEPeriodType10.Maintenance };
			
			CShapePosition10 yOffset = null;
			foreach (enCEPeriodType10 _periodType in periodTypes)
			{
				// Starts from a blank timeline, so a period with no matching timeline entry still
				// gets a subheading built from the blank entity's years.
				CEAccessPlanPeriodTimeline10 tableData = new CEAccessPlanPeriodTimeline10();
				
				CTableTemplate10 tableTemplate = null;
				
				List<object> subItemGroup = new List<object>();
				
				string subheadingText = "";
				
				// Only the first timeline whose PeriodTypeID matches is used, and any later
				// matches are ignored.
				foreach (CEAccessPlanPeriodTimeline10 _dataItem in dataItemsTimeframe)
				{
					
					if (_dataItem.PeriodTypeID == (int) _periodType)
					{
						tableData = _dataItem;
						break;
					}
				}
				
				int? startYear = tableData.StartYear;
				int? endYear = tableData.EndYear;
				
				// For launch, a start year S and end year E give "Launch Period: S - E"; with
				// neither year the text is "Launch Period: -".
				if (_periodType == enCEPeriodType10.Launch)
				{
					tableTemplate = tableTemplateLaunch;
					
					subheadingText += "Launch Period: ";
					
					if (startYear.HasValue && startYear.HasValue)
						subheadingText = subheadingText + startYear.Value.ToString() + " ";
					
					subheadingText += "-";
					
					if (endYear.HasValue && endYear.HasValue)
						subheadingText = subheadingText + " " + endYear.Value.ToString();
					
				} else if (_periodType == enCEPeriodType10.Maintenance)
				{
					// Maintenance shows only the start year, giving "Maintenance Period: S
					// onward", or "Maintenance Period: onward" when the year is null.
					tableTemplate = tableTemplateMaintenance;
					
					subheadingText += "Maintenance Period: ";
					
					if (startYear.HasValue && startYear.HasValue)
						subheadingText = subheadingText + startYear.Value.ToString() + " ";
					
					subheadingText += "onward";
				}
				
			
				CTextTemplate10 tableHeading = new CTextTemplate10();
				tableHeading.TextType = enCTextTemplateType10.Subheading;
				if (yOffset == null)
				{
					// first element
					tableHeading.ApplySlideOffset = true;
				} else
				{
					// second etc., so render to a location defined by the last element
					tableHeading.SetPosition(yOffset);
				}
				tableHeading.Text = subheadingText;
				tableHeading.SetBoxRatio(tableTemplate.SlidePctWidth, 0.1f);
				
				#region Headers
				// The six header cells added here fix cellCount for this table's data rows.
				CTableTemplateRow10 _headerData = tableTemplate.AddEmptyRow(enCTableRowType.Header);
				_headerData.AddCell("Key Issue Driving New Ambition");
				_headerData.AddCell("Probability of Occurrence");
				_headerData.AddCell("Impact on Overall Market Ambition");
				_headerData.AddCell("Impact on Price");
				_headerData.AddCell("Impact on Volume");
				_headerData.AddCell("Impact on Uptake and Sales");
				#endregion
				
				// Scenario rows are matched to the period with the same integer cast of the period
				// type used for the timeline.
				IEnumerable<CEAccessPlanPeriodScenario10> dataRows = dataItemsScenarios.Where(o => o.PeriodTypeID == (int)_periodType);
				
				int cellCount = _headerData.Cells.Count;
				
				foreach (CEAccessPlanPeriodScenario10 dataRow in dataRows)
				{
					CTableTemplateRow10 rowData = tableTemplate.AddEmptyRow(enCTableRowType.Data);
					
					for (int i = 0; i < cellCount; i++)
					{
						string cellData = "";
						switch (i)
						{
							case 0:
								cellData = dataRow.Issues;
								break;
							case 1:
								cellData = getProbabilityName(dataRow.OccurrenceProbabilityTypeID);
								break;
							case 2:
								cellData = dataRow.MarketImpact;
								break;
							case 3:
								cellData = dataRow.PriceImpact;
								break;
							case 4:
								cellData = dataRow.VolumeImpact;
								break;
							case 5:
								cellData = dataRow.UptakeSalesImpact;
								break;
						}						
						// ForceString is applied to every cell here, including the probability
						// name.
						rowData.AddCell(CLibraryUtils.ForceString(cellData));
					}
				}
				
				subItemGroup.Add(tableHeading);
				subItemGroup.Add(tableTemplate);
				// The returned position places the maintenance heading below the launch table.
				yOffset = RenderGroup(ref slide, slideDetail, subItemGroup, ref itemCount);
			}
			return itemCount;
		}

		/// <summary>
		/// Renders four yes/no questions, each as a subheading ending in " - YES" or " - NO", with
		/// a text box below it holding the matching free-text answer.
		/// </summary>
		private int populate_PricingStrategy(Aspose.Slides.Slide slide, CESection10 section, CAccessPlanSlideDetail10 slideDetail)
        {
            int itemCount = 0;
            CEAccessPlanStrategyPrice10 _dataItem = this.ExportItem.PlanStrategyPrice;

            // A missing pricing strategy becomes a blank entity, so each heading and text box
            // shows that entity's default values.
            if (_dataItem == null)
                _dataItem = new CEAccessPlanStrategyPrice10();


            // The first question embeds CompanyProductName, and the array order must match the
            // switch cases that pick the answer fields.
            string[] labelHeads = {
                "Is local price for " + CompanyProductName + " influenced by prices in other markets?",
                "Is there a market negotiation process?",
                "Is the final negotiated price publicly listed?",
                "Is there an opportunity to rebate privately and list the product at a higher price than the negotiated price?"
            };

            CShapePosition10 yOffset = null;
            for (int i = 0; i < labelHeads.Length; i++)
            {
                string headingText = labelHeads[i];
                bool answerStatus = false;
                string subBoxText = "";

                // The index selects a boolean and text pair; index 2, for example, reads
                // HasPublicListingMarket and PublicListingMarket.
                switch (i)
                {
                    case 0:
                        answerStatus = _dataItem.HasPriceInfluence;
                        subBoxText = _dataItem.PriceInfluence;
                        break;

                    case 1:
                        answerStatus = _dataItem.HasNegotiationProcess;
                        subBoxText = _dataItem.NegotiationProcess;
                        break;

                    case 2:
                        answerStatus = _dataItem.HasPublicListingMarket;
                        subBoxText = _dataItem.PublicListingMarket;

                        break;

                    case 3:
                        answerStatus = _dataItem.HasRebate;
                        subBoxText = _dataItem.Rebate;
                        break;
                }

                subBoxText = CLibraryUtils.ForceString(subBoxText);

                List<object> subItemGroup = new List<object>();

                // A true HasRebate, for example, gives the fourth question followed by " - YES".
                CTextTemplate10 tableHeading = new CTextTemplate10(headingText + " - " + (answerStatus ? "YES" : "NO"));
                tableHeading.TextType = enCTextTemplateType10.Subheading;
                // Heading and text box use a fixed 0.9 width ratio instead of a table template
                // width, and the text box is twice the heading's height.
                tableHeading.SetBoxRatio(0.9f, 0.1f);
                if (yOffset == null)
                {
                    // first element
                    tableHeading.ApplySlideOffset = true;
                }
                else
                {
                    // second etc., so render to a location defined by the last element
                    tableHeading.SetPosition(yOffset);
                }

                CTextTemplate10 subText = new CTextTemplate10(subBoxText);
                subText.SetBoxRatio(0.9f, 0.2f);


                subItemGroup.Add(tableHeading);
                subItemGroup.Add(subText);

                // Each question group's returned position places the next question's heading below
                // it.
                yOffset = RenderGroup(ref slide, slideDetail, subItemGroup, ref itemCount);

            }
            return itemCount;
        }

        /// <summary>
        /// Renders the plan strategies as one numbered table whose first column has a blank header.
        /// </summary>
        private int populate_MarketAccessStrategy(Aspose.Slides.Slide slide, CESection10 section, CAccessPlanSlideDetail10 slideDetail)
		{
			int itemCount = 0;
			
			CEAccessPlanStrategy10[] dataRows = this.ExportItem.PlanStrategies;
			if (dataRows == null)
				dataRows = new CEAccessPlanStrategy10[0];
			
			CTableTemplate10 tableTemplate = getDefaultTableTemplate("TblMarketAccessStrategy");
			
			CTableTemplateRow10 headerData = tableTemplate.AddEmptyRow(enCTableRowType.Header);
			headerData.AddCell("");
			headerData.AddCell("Key Issues and Imperatives");
			headerData.AddCell("Country Market Access Objectives");
			headerData.AddCell("Key Success Factors");
			
			int cellCount = headerData.Cells.Count;

			// An index loop is used so the first column can show the 1-based position; the third
			// strategy, for example, is numbered 3.
			for (int i = 0; i < dataRows.Length; i++)
			{
				CEAccessPlanStrategy10 itemData = dataRows[i];
				CTableTemplateRow10 rowData = tableTemplate.AddEmptyRow(enCTableRowType.Data);
				
				for (int j = 0; j < cellCount; j++)
				{
					string _cellData = "";
					switch (j)
					{
						case 0:
							_cellData = (i+1).ToString();
							break;
						case 1:
							_cellData = itemData.Issues;
							break;
						case 2:
							_cellData = itemData.Objectives;
							break;
						case 3:
							_cellData = itemData.Factors;
							break;
					}
					rowData.AddCell(CLibraryUtils.ForceString(_cellData));
				}
				
			}
			
			// The offset is set after the rows are added, just before the single Render call.
			tableTemplate.ApplySlideOffset = true;
			Render(ref slide, slideDetail, tableTemplate, ref itemCount);
			
			return itemCount;
		}
		
		/// <summary>
		/// Renders internal milestones on the given slide and external milestones on a newly cloned
		/// slide.
		/// </summary>
		private int populate_KeyLocalMilestones(Aspose.Slides.Slide slide, CESection10 section, CAccessPlanSlideDetail10 slideDetail)
		{
			int itemCount = 0;
			
			CEAccessPlanLocalMilestone10[] dataRows = this.ExportItem.PlanLocalMilestones;
			
			bool isFirstTable = true;
			
			if (dataRows == null)
				dataRows = new CEAccessPlanLocalMilestone10[0];

			// The order matters: internal comes first, so it lands on the original slide and the
			// external table lands on the clone.
			bool[] types = { true, false }; // internal | external

			
			foreach (bool _isInternal in types)
			{
				List<object> subItemGroup = new List<object>();
				CTextTemplate10 tableHeading = new CTextTemplate10((_isInternal ? "Internal" : "External") + " Milestones");
                tableHeading.TextType = enCTextTemplateType10.Subheading;
                CTableTemplate10 tableTemplate = getDefaultTableTemplate("Tbl_LocalMilestones");
				// Every heading uses the slide offset, since each table starts at the top of its
				// own slide.
				tableHeading.ApplySlideOffset = true;


                CTableTemplateRow10 headerData = tableTemplate.AddEmptyRow(enCTableRowType.Header);
				headerData.AddCell("Milestone");
				headerData.AddCell("Expected Date");
				headerData.AddCell("Milestone Type");

				int cellCount = headerData.Cells.Count;


				// Each pass keeps only the milestones whose IsInternal flag equals the current
				// pass value.
				IEnumerable<CEAccessPlanLocalMilestone10> tableData = dataRows.Where(o => o.IsInternal == _isInternal );

				foreach (CEAccessPlanLocalMilestone10 rowData in tableData)
				{
					CTableTemplateRow10 _data = tableTemplate.AddEmptyRow(enCTableRowType.Data);

					for (int i = 0; i < cellCount; i++)
					{
						string _cellData = "";
						switch (i)
						{
							case 0:
								_cellData = rowData.Name;
								break;
							case 1:
                                _cellData = getMilestoneExpectedDate(rowData.ExpectedMonth, rowData.ExpectedYear);
                                break;
							case 2:
								_cellData = getMilestoneTypeName(rowData.MilestoneTypeID);
								break;
						}
						// Cells in this table are not passed through ForceString.
						_data.AddCell(_cellData);
					}
				}

                tableHeading.SetBoxRatio(0.9f, 0.1f);

                subItemGroup.Add(tableHeading);
				subItemGroup.Add(tableTemplate);

				// The returned position is not kept, because the next table goes on a fresh slide.
				RenderGroup(ref slide, slideDetail, subItemGroup, ref itemCount);
				
				// A slide is cloned only after the first table, and the slide variable is
				// replaced, so the external table and the final configureChartSlides call both use
				// the clone.
				if (isFirstTable)
				{
					// Continue on a new slide for the next table.
					slide = cloneTemplateSlide(enCSlideTemplateType10.Content, slide.SlidePosition, slideDetail, ref itemCount);
					isFirstTable = false ;
				}
			}
			// configureChartSlides receives the last slide in use, the one that holds the external
			// table.
			configureChartSlides(slide, section.SectionID, slideDetail, ref itemCount);
			return itemCount;
		}

        /// <summary>
        /// Renders a timeframe table and a comment box on the given slide, then a milestone table
        /// on a cloned slide.
        /// </summary>
        private int populate_PricingReimbursementTimeline(Aspose.Slides.Slide slide, CESection10 section, CAccessPlanSlideDetail10 slideDetail)
        {
            int itemCount = 0;
            CEAccessPlanPriceRbmTimeline10 itemData = this.ExportItem.PlanPriceRbmTimeline;
            CEAccessPlanPriceRbmMilestone10[] dataRows = this.ExportItem.PlanPriceRbmMilestones;
            List<object> subItemGroup = new List<object>();
            CTableTemplate10 tableTemplate = getDefaultTableTemplate("Tbl_PriceRbmTimeline");
            CTextTemplate10 baseText = new CTextTemplate10();
            CTableTemplateRow10 rowData = null;

            if (itemData == null)
                // Initialize a blank item for display.
                itemData = new CEAccessPlanPriceRbmTimeline10();

            if (dataRows == null)
                dataRows = new CEAccessPlanPriceRbmMilestone10[0];

            #region Timeframe
            // The timeframe table has a blank-headed label column and a value column, followed by
            // three fixed data rows.
            rowData = tableTemplate.AddEmptyRow(enCTableRowType.Header);
            rowData.AddCell("");
            rowData.AddCell("Timeframe");




            rowData = tableTemplate.AddEmptyRow(enCTableRowType.Data);
            rowData.AddCell("Submit P&R Package / Dossier to Health Authority");
            rowData.AddCell(getMilestoneExpectedDate(itemData.TimeframeMonth, itemData.TimeframeYear));

            rowData = tableTemplate.AddEmptyRow(enCTableRowType.Data);
            // A duration is pluralised only above one: 1 gives "1 Month", 6 gives "6 Months", 0
            // gives "0 Month", and null leaves the cell empty.
            int? durationOption = itemData.MarketAvailabilityMonth ;
            rowData.AddCell("First Submission to Market Availability");
            rowData.AddCell((durationOption.HasValue && durationOption.HasValue) ? (durationOption.Value.ToString() + " Month" + ((durationOption.Value > 1) ? "s" : "")) : "" );

            rowData = tableTemplate.AddEmptyRow(enCTableRowType.Data);
            // The same variable is reused for the public-price duration, formatted the same way.
            durationOption = itemData.MarketPublicPriceMonth;
            rowData.AddCell("First Submission to Price Being Made Public");
            rowData.AddCell((durationOption.HasValue && durationOption.HasValue) ? (durationOption.Value.ToString() + " Month" + ((durationOption.Value > 1) ? "s" : "")) : "");
            #endregion

            #region Base Object Box
            // The comment text is normalised with ForceString and rendered under the table.
            baseText.Text = CLibraryUtils.ForceString(itemData.Comment);
            #endregion

            tableTemplate.ApplySlideOffset = true;
			
            // Rows shrink to 55% of the template height and the int cast truncates; a height of
            // 30, for example, becomes 16 because 16.5 is cut down.
            tableTemplate.RowHeight = (int)((float)tableTemplate.RowHeight * 0.55f);

            baseText.SetBoxRatio(0.9f, 0.1f);

            subItemGroup.Add(tableTemplate);
            subItemGroup.Add(baseText);
            // The returned position is not kept, because the milestones go on a new slide.
            RenderGroup(ref slide, slideDetail, subItemGroup, ref itemCount); 


            #region Milestones
            // Milestones table starts on new slide
            slide = cloneTemplateSlide(enCSlideTemplateType10.Content, slide.SlidePosition, slideDetail, ref itemCount);

            // A second template replaces the first, and the slide variable now refers to the
            // cloned slide, so the Render and configureChartSlides calls below target it.
            tableTemplate = getDefaultTableTemplate("Tbl_PriceRbmMilestones");
            tableTemplate.ApplySlideOffset = true;

			rowData = tableTemplate.AddEmptyRow(enCTableRowType.Header);
			rowData.AddCell("Milestone");
			rowData.AddCell("Start Date");
			rowData.AddCell("End Date");
			rowData.AddCell("Milestone Type");

			int cellCount = rowData.Cells.Count;

			foreach (CEAccessPlanPriceRbmMilestone10 milestoneData in dataRows)
			{
				rowData = tableTemplate.AddEmptyRow(enCTableRowType.Data);

				for (int i = 0; i < cellCount; i++)
				{
					string _cellData = "";
					switch (i)
					{
						case 0:
							_cellData = milestoneData.Name;
							break;
						case 1:
                            // Start and end dates are each formatted from their own month and year
                            // pair.
                            _cellData = getMilestoneExpectedDate(milestoneData.ExpectedStartMonth, milestoneData.ExpectedStartYear);
                            break;
						case 2:
                            _cellData = getMilestoneExpectedDate(milestoneData.ExpectedEndMonth, milestoneData.ExpectedEndYear);
                            break;
						case 3:
							_cellData = getMilestoneTypeName(milestoneData.MilestoneTypeID);
							break;
					}
					rowData.AddCell(CLibraryUtils.ForceString(_cellData));
				}
			}
			Render(ref slide, slideDetail, tableTemplate, ref itemCount);
			
			#endregion
			
			// configureChartSlides receives the cloned milestone slide, not the slide passed in.
			configureChartSlides(slide, section.SectionID, slideDetail, ref itemCount);
			
			return itemCount;
		}

		/// <summary>
		/// Renders the action milestones as one table with objective, tactics, responsible party,
		/// start, end and milestone type columns.
		/// </summary>
		private int populate_MarketAccessPlan(Aspose.Slides.Slide slide, CESection10 section, CAccessPlanSlideDetail10 slideDetail)
		{
			int itemCount = 0;

			CEAccessPlanActionMilestone10[] dataRows = this.ExportItem.PlanActionMilestones;
			CTableTemplate10 tableTemplate = getDefaultTableTemplate("Tbl_ActionPlan");
			
			if (dataRows == null)
				dataRows = new CEAccessPlanActionMilestone10[0];

			
			CTableTemplateRow10 headerData = tableTemplate.AddEmptyRow(enCTableRowType.Header);
			headerData.AddCell("Objective");
			headerData.AddCell("Tactics");
			headerData.AddCell("Responsible Party");
			headerData.AddCell("Start");
			headerData.AddCell("End");
			headerData.AddCell("Milestone Type");
			
			
			int cellCount = headerData.Cells.Count;

			foreach (var itemData in dataRows)
			{
				CTableTemplateRow10 rowData = tableTemplate.AddEmptyRow(enCTableRowType.Data);
				
				for (int i = 0; i < cellCount; i++)
				{
					string _cellData = "";
					switch (i)
					{
						case 0:
							_cellData = itemData.Objective;
							break;
						case 1:
							_cellData = itemData.Tactics;
							break;
						case 2:
							int? respPartyId = itemData.PlanResponsiblePartyID;
							// A null party ID, or one that matches none of the listed cases,
							// leaves the cell empty.
							if (respPartyId.HasValue && respPartyId.HasValue)
							{
								switch (respPartyId.Value)
								{
									case (int)enCEPlanResponsibleParty10.LocalMedical:
										_cellData = "Local Medical";
										break;
									case (int)enCEPlanResponsibleParty10.LocalMarketing:
										_cellData = "Local Marketing";
										break;
									case (int)enCEPlanResponsibleParty10.LocalMarketAccess:
										_cellData = "Local Market Access";
										break;
									case (int)enCEPlanResponsibleParty10.GlobalMedical:
										_cellData = "Global Medical";
										break;
									case (int)enCEPlanResponsibleParty10.GlobalMarketing:
										_cellData = "Global Marketing";
										break;
									case (int)enCEPlanResponsibleParty10.GlobalMarketAccess:
										_cellData = "Global Market Access";
										break;
									// The Custom party shows the row's free-text name instead of a
									// fixed label.
									case (int)enCEPlanResponsibleParty10.Custom:
										_cellData = itemData.CustomResponsiblePartyName;
										break;
								}
							}
							break;
						case 3:
							_cellData = getMilestoneExpectedDate(itemData.StartMonth, itemData.StartYear);
							break;
						case 4:
							_cellData = getMilestoneExpectedDate(itemData.EndMonth, itemData.EndYear);
							break;
						case 5:
							_cellData = getMilestoneTypeName(itemData.MilestoneTypeID);
							break;
					}
					// Cells are added without ForceString, so a null text field reaches AddCell as
					// null.
					rowData.AddCell(_cellData);
				}
				
			}
			tableTemplate.ApplySlideOffset = true;
			Render(ref slide, slideDetail, tableTemplate, ref itemCount);
			
			// This call gets the same slide the table was rendered on, since no slide is cloned in
			// this method.
			configureChartSlides(slide, section.SectionID, slideDetail, ref itemCount);
			
			return itemCount;
		}


		#endregion "Internal Data Populators"
		
		
		
	}
