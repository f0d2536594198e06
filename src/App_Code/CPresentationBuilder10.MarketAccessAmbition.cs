/*
 * Builds the market access ambition slides of an exported plan. It also fills table-row cells that
 * encode roadmap evidence types as tokens. populate_MarketAccessAmbition first fills the
 * line-extension shapes on the given slide through configureLineExtension. It then clones one
 * content slide per Price, Access and Reimbursement section and renders a group of text and bullet
 * templates onto each. The price section measures plan prices against the price entry whose
 * ProductID is 1, found by getLantusPrice, through calculatePercentDifference. Errors are counted
 * in an int that each step adds to and returns.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Net;
using System.Drawing.Imaging;

using Welravia.Library;
using Welravia.Library.Utils;
using Welravia.Security;

using ModelEntities = Project10.Business.Entities;
using BusinessLogic = Project10.Business.Logic;
using Project10.Business.Entities;

using LinqTo = System.Linq;

using Aspose.Slides;
using Aspose.Slides.SmartArt;
using Aspose.Slides.Export;

using HtmlAgilityPack;
using System.Web.Configuration;

using CePow;
using Project865.Service.Client;
using Base.Service.Client;
using Project984.Data.DataAccess;

public partial class CPresentationBuilder10
{
	/// <summary>
	/// Adds token cells to a roadmap row for each evidence subgroup, in two passes per subgroup:
	/// non-local first, then local. The non-local cell is added for every group except Guarantee.
	/// The local cell is added only when lookupHasLocalColumn holds true for that group.
	/// columnIndex is passed by ref and advanced once per added cell, so the caller can keep
	/// placing columns after these.
	/// </summary>
	private void setRoadmapEvidenceTypeCells(CTableTemplateRow10 row, int strategyEvidenceID, List<CSectionDataItemBase10<enCEPlanEvidenceGroup10>> subgroupOptions, Dictionary<string, CEAccessPlanStrategyEvidenceDetail10> lookupPlanStrategyEvidenceDetailItem, ref int columnIndex, Dictionary<enCEPlanEvidenceGroup10, bool> lookupHasLocalColumn)
	{
		foreach (CSectionDataItemBase10<enCEPlanEvidenceGroup10> evidenceItem in subgroupOptions)
		{
			for (int i = 0; i < 2; i++)
			{
				// Pass 0 builds the non-local column and pass 1 the local one, which fixes their
				// left-to-right order in the row.
				bool bolIsLocal = i == 0 ? false : true;

				bool insertCol = false;

				if (!bolIsLocal && evidenceItem.ID != enCEPlanEvidenceGroup10.Guarantee)
				{
					insertCol = true;
				}
				else if (bolIsLocal && lookupHasLocalColumn.ContainsKey(evidenceItem.ID))
				{
					insertCol = lookupHasLocalColumn[evidenceItem.ID];
				}

				if (insertCol)
				{
					// The key must be built the same way as the keys in
					// lookupPlanStrategyEvidenceDetailItem. For example, evidence 12, a group
					// whose enum value is 3, and the local pass give "12_3_1".
					string key = getRoadmapStrategyEvidenceDetailKey(strategyEvidenceID, evidenceItem.ID.GetHashCode(), bolIsLocal);

					// With no matching detail the type stays null and the reference stays 0, so
					// the cell still gets a token and the column count stays aligned.
					int? evidenceTypeID = null;
					int referenceID = 0;
					string token = "";

					if (lookupPlanStrategyEvidenceDetailItem.ContainsKey(key))
					{
						CEAccessPlanStrategyEvidenceDetail10 item = lookupPlanStrategyEvidenceDetailItem[key];
						evidenceTypeID = item.EvidenceTypeID;
						if (item.ReferenceID.HasValue)
						{
							if (item.ReferenceID.HasValue)
							{
								referenceID = item.ReferenceID.Value;
							}
						}
					}

					if (evidenceTypeID.HasValue && evidenceTypeID.HasValue)
					{
						token = string.Format("TOKEN|{0}|{1}", evidenceTypeID.Value, referenceID);
					}
					else
					{
						// A missing evidence type is written as 0. For example, a detail with no
						// type and reference 7 yields "TOKEN|0|7".
						token = string.Format("TOKEN|{0}|{1}", 0, referenceID);
					}

					row.AddCell(CLibraryUtils.ForceString(token));

					columnIndex = columnIndex + 1;
				}

			}

		}
	}

	/// <summary>
	/// Builds the lookup key "strategy_group_local", with local written as 1 or 0. An int enum's
	/// GetHashCode returns its numeric value, so callers passing evidenceItem.ID.GetHashCode() get
	/// the group number in the middle part.
	/// </summary>
	private string getRoadmapStrategyEvidenceDetailKey(int strategyEvidenceID, int planEvidenceGroupID, bool isLocal)
	{
		return string.Format("{0}_{1}_{2}", strategyEvidenceID, planEvidenceGroupID, isLocal ? 1 : 0);
	}

	/// <summary>
	/// Fills the line-extension shapes on the slide, which are located by their placeholder names.
	/// It derives a combined extension type from the register subtype and the build product
	/// subtype. When there is no build subtype, it removes the build subtype shapes and moves the
	/// shapes below them up. It renders the comment only when a combined type was derived, and
	/// returns the render error count.
	/// </summary>
	private int configureLineExtension(Slide slide, CESection10 section, CAccessPlanSlideDetail10 slideDetail)
	{
		int err = 0;

		CEAccessPlanLineExtension10 lineExtension = this.ExportItem.PlanLineExtension;

		// A missing line extension is replaced by an empty one, so both subtypes read as absent
		// and every shape is set to empty text.
		if (lineExtension == null)
		{
			lineExtension = new CEAccessPlanLineExtension10();
		}

		int? registerSubtype = lineExtension.RegisterSubtype;
		int? buildProductSubtype = lineExtension.BuildProductSubtype;

		bool hasRegisterSubtype = registerSubtype.HasValue && registerSubtype.HasValue;
		bool hasBuildProductSubtype = buildProductSubtype.HasValue && buildProductSubtype.HasValue;

		Shape shapeRegisterSubtype = slide.FindShape("%%LINE_EXT_REGISTER_SUBTYPE%%");
		Shape shapeBuildProductSubtype = slide.FindShape("%%LINE_EXT_BUILD_SUBTYPE%%");
		Shape shapeLblDescriptionBuildProductSubtype = slide.FindShape("%%LBL_DESCRIPTION_BUILD_SUBTYPE%%");

		Shape shapeCalculatedLineExtensionType = slide.FindShape("%%CALCULATED_LINE_EXTENSION_TYPE%%");
		Shape shapeCommentAnchorLine = slide.FindShape("%%COMMENT_ANCHOR_LINE%%");


		if (hasRegisterSubtype)
		{
			setTextFrame(shapeRegisterSubtype.TextFrame,
				registerSubtype.Value == 1 ? "As a Line Extension" : "Applying for a New Marketing Authorization", null, true);
		}
		else
		{
			setTextFrame(shapeRegisterSubtype.TextFrame, "", null, true);
		}

		if (hasBuildProductSubtype)
		{
			setTextFrame(shapeBuildProductSubtype.TextFrame,
				buildProductSubtype.Value == 1 ? "Optisulin® / Veluxus®" : "Lantus®", null, true);
		}
		else
		{
			setTextFrame(shapeBuildProductSubtype.TextFrame, "", null, true);
		}

		string calculatedLineExtensionType = "";

		// Register 1 with build 1 gives the duplicate type, and register 1 with build 2 gives the
		// other line-extension type. Register 2 gives the new authorization type whatever the
		// build subtype is. Register 1 with no build subtype leaves the text empty.
		if (hasRegisterSubtype && hasBuildProductSubtype && registerSubtype.Value == 1 && buildProductSubtype.Value == 1)
		{
			calculatedLineExtensionType = "Duplicate Line Extension";
		}
		else if (hasRegisterSubtype && hasBuildProductSubtype && registerSubtype.Value == 1 && buildProductSubtype.Value == 2)
		{
			calculatedLineExtensionType = "Lantus® Line Extension";
		}
		else if (hasRegisterSubtype && registerSubtype.Value == 2)
		{
			calculatedLineExtensionType = "New Marketing Authorization";
		}


		setTextFrame(shapeCalculatedLineExtensionType.TextFrame, calculatedLineExtensionType, null, true);

		int shapeOffset = 0;

		// The offset is the combined height of the two removed shapes plus 1 cm of spacing. It is
		// negative, so the shapes after them move up into the freed space.
		if (!hasBuildProductSubtype)
		{
			shapeOffset -= shapeBuildProductSubtype.Height;
			slide.Shapes.Remove(shapeBuildProductSubtype);

			shapeOffset -= shapeLblDescriptionBuildProductSubtype.Height;
			slide.Shapes.Remove(shapeLblDescriptionBuildProductSubtype);

			shapeOffset -= ConvertFromCM(1.00);
		}

		// Both shifts must use the offset after the removals, or the calculated type and the
		// comment anchor would leave a gap where the removed shapes were.
		shapeCalculatedLineExtensionType.Y += shapeOffset;
		shapeCommentAnchorLine.Y += shapeOffset;


		if (calculatedLineExtensionType != "")
		{
			//Comment.
			CTextTemplate10 commentText = new CTextTemplate10(CLibraryUtils.ForceString(lineExtension.Comment));
			// The comment is placed relative to the anchor shape, matched by its alternative text.
			// For that reason the anchor is moved before rendering.
			commentText.AnchorShapeID = shapeCommentAnchorLine.AlternativeText;
			commentText.SetBoxRatio(.85f, .10f);
			this.Render(ref slide, slideDetail, commentText, ref err);
		}


		return err;
	}

	/// <summary>
	/// Fills the line-extension slide and then renders three ambition sections, each on its own
	/// cloned content slide at the current slide position. Missing price, access or reimbursement
	/// entities are replaced with new empty ones, so the bullet texts can be built without null
	/// checks. The error count sums the counts from configureLineExtension, from each clone and
	/// from each RenderGroup.
	/// </summary>
	private int populate_MarketAccessAmbition(Slide slide, CESection10 section, CAccessPlanSlideDetail10 slideDetail)
	{
		int err = 0;

		err += this.configureLineExtension(slide, section, slideDetail);


		// From here on, slide refers to the clone and no longer to the line-extension slide.
		slide = cloneTemplateSlide(enCSlideTemplateType10.Content, slide.SlidePosition, slideDetail, ref err);


		CEAccessPlanAmbitionPrice10 planAmbitionPrice = this.ExportItem.AmbitionPrice;
		CEAccessPlanAmbitionAccess10 planAmbitionAccess = this.ExportItem.AmbitionAccess;
		CEAccessPlanAmbitionReimbursement10 planAmbitionReimbursement = this.ExportItem.AmbitionReimbursement;

		if (planAmbitionPrice == null)
		{
			planAmbitionPrice = new CEAccessPlanAmbitionPrice10();
		}

		if (planAmbitionAccess == null)
		{
			planAmbitionAccess = new CEAccessPlanAmbitionAccess10();
		}

		if (planAmbitionReimbursement == null)
		{
			planAmbitionReimbursement = new CEAccessPlanAmbitionReimbursement10();
		}

		List<object> group = new List<object>();

		string[] sectionTitles = new string[] { "Price", "Access", "Reimbursement" };

		for (int index = 0; index < sectionTitles.Length; index++)
		{

			// The first section uses the slide cloned above, and each later section clones a fresh
			// one.
			if (index > 0)
			{
				slide = cloneTemplateSlide(enCSlideTemplateType10.Content, slide.SlidePosition, slideDetail, ref err);
			}

			CTextTemplate10 subhead = new CTextTemplate10(sectionTitles[index]);
			subhead.TextType = enCTextTemplateType10.Subheading;
			// Each section starts a new group, so RenderGroup lays out only that section's
			// templates.
			group = new List<object>();
			subhead.ApplySlideOffset = true;
			subhead.SetBoxRatio(.90f, .10f);
			group.Add(subhead);


			CBulletListTemplate10 bullets = null;

			switch (index)
			{
				case 0:

					bullets = new CBulletListTemplate10("Target ex-factory price to wholesalers");
					bullets.AddBullet(string.Format("Euros / 1000 IU: {0}", FormatCurrency(planAmbitionPrice.Price, this.UserLocalization)));
					bullets.AddBullet(string.Format("% difference vs. Lantus: {0}", calculatePercentDifference(true, planAmbitionPrice.Price)));
					bullets.SetBoxRatio(subhead.SlidePctWidth, subhead.SlidePctHeight);
					group.Add(bullets);

					bullets = new CBulletListTemplate10("Target net price (after rebate & commercial conditions)");
					bullets.AddBullet(string.Format("Euros / 1000 IU: {0}", FormatCurrency(planAmbitionPrice.NetPrice, this.UserLocalization)));
					bullets.AddBullet(string.Format("% difference vs. Lantus: {0}", calculatePercentDifference(false, planAmbitionPrice.NetPrice)));
					bullets.SetBoxRatio(subhead.SlidePctWidth, subhead.SlidePctHeight);
					group.Add(bullets);

					CTextTemplate10 ratesComment = new CTextTemplate10("Rebate and Commercial Conditions:");
					ratesComment.IsBold = true;
					ratesComment.SetBoxRatio(subhead.SlidePctWidth, subhead.SlidePctHeight);
					group.Add(ratesComment);

					CTextTemplate10 ratesDetail = new CTextTemplate10(CLibraryUtils.ForceString(planAmbitionPrice.Conditions));
					ratesDetail.SetBoxRatio(subhead.SlidePctWidth, subhead.SlidePctHeight);
					group.Add(ratesDetail);

					CBulletListTemplate10 priceLikelihoodTable = new CBulletListTemplate10("Likelihood of obtaining price:");
					priceLikelihoodTable.SetBoxRatio(subhead.SlidePctWidth, .05f);
					priceLikelihoodTable.AddBullet(CLibraryUtils.ForceString(planAmbitionPrice.Likelihood));
					group.Add(priceLikelihoodTable);

					CBulletListTemplate10 productAvailableLaunchTable = new CBulletListTemplate10(string.Format("Biosimilar Lantus in Market at Time of Launch - {0}", planAmbitionPrice.IsProductAvailableLaunch ? "YES" : "NO"));
					productAvailableLaunchTable.SetBoxRatio(subhead);
					if (planAmbitionPrice.IsProductAvailableLaunch)
					{
						// A minus sign is placed before the discount only when a discount exists,
						// so the percentage reads as a reduction.
						productAvailableLaunchTable.AddBullet(string.Format("Projected percent discount to Lantus: {0}{1}", (planAmbitionPrice.ProjectedDiscount.HasValue) ? "-" : "", FormatPercentage(planAmbitionPrice.ProjectedDiscount, this.UserLocalization)));
						string projectedExFactoryPrice = "";
						System.Nullable<decimal> lantusPrice = this.getLantusPrice(true);
						System.Nullable<double> projectedDiscount = planAmbitionPrice.ProjectedDiscount;
										
						if(!lantusPrice.HasValue || !lantusPrice.HasValue)
						{
							projectedExFactoryPrice = "NA";
						}
						else
						{
							// The discount is a percentage and is scaled to a fraction. For
							// example, a reference ex-factory price of 20 and a discount of 15
							// give 20 − 20 × 0.15 = 17. A missing discount leaves the reference
							// price unchanged.
							double intPercentDiscount = (projectedDiscount.HasValue && projectedDiscount.HasValue) ? projectedDiscount.Value : 0;
							intPercentDiscount = intPercentDiscount / 100;
							decimal intProjectedExfactoryPrice = (decimal)(lantusPrice.Value - (lantusPrice.Value * (decimal)intPercentDiscount));
							projectedExFactoryPrice = FormatCurrency(intProjectedExfactoryPrice, this.UserLocalization);
						}

						productAvailableLaunchTable.AddBullet("Projected ex-factory price: " + projectedExFactoryPrice);
					}
					group.Add(productAvailableLaunchTable);


					break;

				case 1:

					// Pass 1 reads the T1DM properties and pass 2 the T2DM ones. The header text
					// is built from the pass number.
					for (int i = 1; i <= 2; i++)
					{
						bullets = new CBulletListTemplate10();
						bullets.SetBoxRatio(subhead);
						bullets.HeaderText = String.Format("T{0}DM", i);

						bool isT1DM = (i == 1);
						int? planTreatmentTypeID = (isT1DM) ? planAmbitionAccess.PlanTreatmentTypeIDT1DM : planAmbitionAccess.PlanTreatmentTypeIDT2DM;
						string restriction = (isT1DM) ? planAmbitionAccess.RestrictionT1DM : planAmbitionAccess.RestrictionT2DM;
						int? planAccessAmbitionTypeID = (isT1DM) ? planAmbitionAccess.PlanAccessAmbitionTypeIDT1DM : planAmbitionAccess.PlanAccessAmbitionTypeIDT2DM;

						string planAccessAmbitionTypeName = "";
						if (planAccessAmbitionTypeID.HasValue && planAccessAmbitionTypeID.HasValue)
						{
							// Ambition types 1 and 2 map to fixed texts, and type 3 uses the
							// plan's custom name for that diabetes type. Any other value, or no
							// value, leaves the text empty.
							switch (planAccessAmbitionTypeID.Value)
							{
								case 1:
									planAccessAmbitionTypeName = "Co-access parity to Lantus";
									break;
								case 2:
									planAccessAmbitionTypeName = "Replace Lantus at parity access";
									break;
								case 3:
									planAccessAmbitionTypeName = CLibraryUtils.ForceString(isT1DM ? planAmbitionAccess.CustomAccessAmbitionTypeNameT1DM : planAmbitionAccess.CustomAccessAmbitionTypeNameT2DM);
									break;
								default:
									break;
							}
						}

						bullets.AddBullet(string.Format("Line of treatment: {0}", getPlanTreatmentTypeName(planTreatmentTypeID)));
						bullets.AddBullet(string.Format("Reimbursement and Payment Restrictions: {0}", restriction));
						bullets.AddBullet(string.Format("Access Ambition Relative to Lantus: {0}", planAccessAmbitionTypeName));

						group.Add(bullets);

					}

					CBulletListTemplate10 accessLikelihoodTable = new CBulletListTemplate10("Likelihood of obtaining access:");
					accessLikelihoodTable.SetBoxRatio(subhead.SlidePctWidth, .05f);
					accessLikelihoodTable.AddBullet(CLibraryUtils.ForceString(planAmbitionAccess.Likelihood));
					group.Add(accessLikelihoodTable);

					bullets = new CBulletListTemplate10(string.Format("Access Ambition Depend on Availability of Biosimilar - {0}", planAmbitionAccess.IsAvailabilityDependent ? "YES" : "NO"));
					bullets.SetBoxRatio(subhead);
					bullets.AddBullet(CLibraryUtils.ForceString(planAmbitionAccess.AvailabilityComments));
					group.Add(bullets);


					break;

				case 2:

					for (int i = 1; i <= 2; i++)
					{
						bullets = new CBulletListTemplate10();
						bullets.SetBoxRatio(subhead);
						bullets.HeaderText = String.Format("T{0}DM", i);

						bool isT1DM = (i == 1);
						double? pctReimbursed = (isT1DM) ? planAmbitionReimbursement.PctReimbursedT1DM : planAmbitionReimbursement.PctReimbursedT2DM;
						string restriction = (isT1DM) ? planAmbitionReimbursement.RestrictionT1DM : planAmbitionReimbursement.RestrictionT2DM;

						bullets.AddBullet(string.Format("% reimbursed: {0}", FormatPercentage(pctReimbursed, false, this.UserLocalization)));
						bullets.AddBullet(string.Format("Reimbursement and Payment Restrictions: {0}", CLibraryUtils.ForceString(restriction)));

						group.Add(bullets);

					}

					CBulletListTemplate10 reimbursementLikelihoodTable = new CBulletListTemplate10("Likelihood of obtaining reimbursement:");
					reimbursementLikelihoodTable.SetBoxRatio(subhead.SlidePctWidth, .05f);
					reimbursementLikelihoodTable.AddBullet(CLibraryUtils.ForceString(planAmbitionReimbursement.Likelihood));
					group.Add(reimbursementLikelihoodTable);

					break;

			}

			this.RenderGroup(ref slide, slideDetail, group, ref err);

		}


		return err;
	}

	/// <summary>
	/// Returns the ex-factory price or the net price of the first price entry whose ProductID is 1.
	/// When there is no such entry, the result comes from the default price properties of a newly
	/// constructed entry.
	/// </summary>
	private decimal? getLantusPrice(bool isExFactoryPrice)
	{
		CEAccessPlanPriceRbmAccess10[] lstPrices = ExportItem.PlanPriceRbms;

		CEAccessPlanPriceRbmAccess10 objLantus = null;

		//Search for Lantus. If it is not there, use an empty price entry.
		foreach (CEAccessPlanPriceRbmAccess10 prPra in lstPrices)
		{
			int? productID = prPra.ProductID;
			if (productID.HasValue == true && productID.HasValue == true)
			{
				if (prPra.ProductID.Value == 1)
				{
					objLantus = prPra;
					break;
				}
			}
		}

		if (objLantus == null)
		{
			objLantus = new CEAccessPlanPriceRbmAccess10();
		}

		if (!isExFactoryPrice)
		{
			return objLantus.NetPrice;
		}

		return objLantus.ExFactoryPrice;

	}
	/// <summary>
	/// Formats the relative difference of price from the matching reference price as a percentage,
	/// or returns "NA" when either price is missing. For example, a price of 10 against a reference
	/// of 8 gives (10 − 8) / 8 = 0.25, which is formatted as 25. A reference price of 0 skips the
	/// division and returns an empty string.
	/// </summary>
	private string calculatePercentDifference(bool isExFactoryPrice, decimal? price)
	{

		string strDifference = "";
		System.Nullable<decimal> lantusPrice = getLantusPrice(isExFactoryPrice);

		if (!lantusPrice.HasValue || !lantusPrice.HasValue || !price.HasValue || !price.HasValue)
		{
			strDifference = "NA";
		}
		else
		{
			double intPctDifference = 0;
			if (lantusPrice.GetValueOrDefault() != 0 || !lantusPrice.HasValue)
			{
				intPctDifference = (double)((price - lantusPrice) / lantusPrice).Value;
				strDifference = FormatPercentage(intPctDifference * 100, false, this.UserLocalization);
			}
		}

		return strDifference;
	}
}
