/*
 * Renders one property field as slide shapes and a list of entities as worksheet rows for export,
 * and builds filtered, cached lists of components and platforms. OnRenderPowerPointPropertyRow
 * reads the slide, index, layout and cursor from renderArgs and draws the row. When a row
 * overflows it moves to cloned slides. It then writes the slide, index and odd/even flag back into
 * the same dictionary, so the caller's next row continues from there.
 * OnRenderExcelPropertyDataRows writes each list item as one record that grows when a field spans
 * several rows. Colors come from the export cache through GetExportCacheColorFromHTML. The two
 * filter methods load every entity, keep those whose option JSON matches a search path, and cache
 * the result under a key built from the filter type and the search value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Welravia.Library.Utils;
using Welravia.Web.Base;
using Welravia.Web.Utils;
using Base.Business.Entities;
using EditorExporter;
using DymScriptLibrary;
using Base.Service.Client;
using Newtonsoft.Json.Linq;
using Base.Service.Factory;
using Base.Business.Service;

/// <summary>
/// CPluginEditorController の概要の説明です
/// </summary>
namespace Controller
{
	/// <summary>
	/// プラグインエディターコントローラーです。
	/// </summary>
	public partial class CPluginEditorController : CControllerBase
	{
		#region エクスポーター

		/// <summary>
		/// PowerPointの属性フィールドの解析を処理します。
		/// </summary>
		/// <param name="builder">プレゼンテーションビルダー。</param>
		/// <param name="exportCache">エクスポートキャッシュ。</param>
		/// <param name="field">属性フィールド。</param>
		/// <param name="dataItem">データアイテム。</param>
		/// <param name="value">値。</param>
		/// <param name="renderArgs">レンダリング引数。</param>
		public virtual void OnRenderPowerPointPropertyRow(CPresentationV2 builder, IExportCacheEditorReport exportCache, CPropertyDetail field, object dataItem, object value, Dictionary<string, object> renderArgs = null)
		{
			// renderArgs must hold "Slide", "Position", "LayoutSlide", "Current" and "IsOdd"; a
			// missing key throws. "Slide" may be null, in which case a slide is cloned from the
			// layout below.
			Aspose.Slides.Slide _slide = (Aspose.Slides.Slide)renderArgs["Slide"];
			int _slideIndex = (int)renderArgs["Position"];
			CLayoutSlideBase _slideLayout = (CLayoutSlideBase)renderArgs["LayoutSlide"];
			// This is the caller's own CPosition object, changed in place. Every Y advance made
			// here is seen by the caller and by any nested call.
			CPosition _currentPosition = (CPosition)renderArgs["Current"];
			CPosition _defaultPosition = new CPosition(_currentPosition);
			bool _odd = CLibraryUtils.ForceBool(renderArgs["IsOdd"], false);
			bool _isModeSection = CLibraryUtils.ForceBool(renderArgs.ContainsKey("IsModeSection") ? renderArgs["IsModeSection"] : null, false);
			int _renderBoundsWidth = _slideLayout.Size.Width;

			// The bottom edge of the layout's content area, and any cursor Y beyond it counts as
			// overflow. For example, a start Y of 1000 and a height of 6000 give 7000.
			int _maxYEnd = _slideLayout.StartPosition.Y + _slideLayout.Size.Height;
			int _maxHeight = 0;
			// Collects the shapes drawn for the current row, so that they can be reordered,
			// removed or measured together when the row overflows.
			List<Aspose.Slides.Shape> _slideShapes = new List<Aspose.Slides.Shape>();
			string _backgroundStyle = "default";
			bool _forceGenerateSlide = false;
			string _default_SlideTitle = null;
			// Link parsing is on when the cache item is missing or cannot be converted.
			bool _optionCanParseLinks = CLibraryUtils.ForceBool(exportCache.GetCacheItem<object>("OptionCanParseLinks"), true);
			Func<string, string> _onParseLinkForceURL = null;

			if (renderArgs.ContainsKey("OnParseLinkForceURL"))
			{
				_onParseLinkForceURL = renderArgs["OnParseLinkForceURL"] as Func<string, string>;
			}

			if (renderArgs.ContainsKey("TableRowBackgroundStyle"))
			{
				_backgroundStyle = (string)renderArgs["TableRowBackgroundStyle"];
			}

			if (renderArgs.ContainsKey("DefaultSlideTitle"))
			{
				_default_SlideTitle = renderArgs["DefaultSlideTitle"] as string;
			}

			//Get the default slide title now since it will be empty if a new temporary slide was created
			_default_SlideTitle = CLibraryUtils.ForceString(_default_SlideTitle);

			Dictionary<string, string> _slideShapeTokenValues = renderArgs.ContainsKey("SlideShapeTokenValues") ? renderArgs["SlideShapeTokenValues"] as Dictionary<string, string> : null;

			if (_slideShapeTokenValues == null)
			{
				_slideShapeTokenValues = new Dictionary<string, string>();
			}

			#region スライドシートークンの規模

			// A %%TITLE%% token supplied by the caller wins. The default title fills it only when
			// it is absent, and it is written into the caller's dictionary when one was passed.
			if (!_slideShapeTokenValues.ContainsKey("%%TITLE%%"))
			{
				_slideShapeTokenValues["%%TITLE%%"] = _default_SlideTitle;
			}

			#endregion

			// CloneSlide advances _slideIndex by ref. The new index goes back to renderArgs at the
			// end of the method.
			if (_slide == null)
			{
				_slide = builder.CloneSlide(_slideLayout, ref _slideIndex, _slideShapeTokenValues);
			}

			// Draws a row's background. The "content_underline" style draws a divider line from
			// X1,Y1 to X2,Y2. Any other style draws a filled rectangle at X,Y,Width,Height in the
			// odd or even row color. Colors come from the export cache, and a default is stored
			// there on first use.
			Func<Aspose.Slides.Slide, Dictionary<string, object>, Aspose.Slides.Shape> _fnAddRowBackgroundShape = (currentSlide, args) =>
			{
				Aspose.Slides.Shape _shape = null;
				switch (_backgroundStyle)
				{
					case "content_underline":
						int _x1 = (int)args["X1"];
						int _y1 = (int)args["Y1"];
						int _x2 = (int)args["X2"];
						int _y2 = (int)args["Y2"];

						_shape = currentSlide.Shapes.AddLine(new Point(_x1, _y1), new Point(_x2, _y2));
						_shape.LineFormat.ForeColor = GetExportCacheColorFromHTML(exportCache, "DividerColor", "#F0F0F0");
						break;

					default:
						_shape = _slide.Shapes.AddRectangle((int)args["X"], (int)args["Y"], (int)args["Width"], (int)args["Height"]);
						// Sends the rectangle back one step per shape already collected for the
						// row. For example, two text boxes give two SendBackward calls, which
						// places it behind them.
						for (int _z = 0; _z < _slideShapes.Count; _z++)
						{
							_shape.ZOrder(Aspose.Slides.ZOrderCmd.SendBackward);
						}
						_shape.FillFormat.Type = Aspose.Slides.FillType.Solid;
						_shape.FillFormat.ForeColor = GetExportCacheColorFromHTML(exportCache, _odd ? "TableRowOdd" : "TableRowEven", _odd ? "#FAFAFA" : "#F0F0F0");
						_shape.LineFormat.ForeColor = GetExportCacheColorFromHTML(exportCache, "DividerColor", "#CCCCCC");
						break;
				}

				return _shape;
			};

			// Property mode draws a two-column row, with the field's display name in the left
			// quarter and the value in the rest.
			if (!_isModeSection)
			{
				#region 属性

				// For example, a width of 9000 gives a left column of 2250 and a right column of
				// 6750. Ceiling gives any rounding remainder to the left column.
				int _propertyColLeftWidth = (int)Math.Ceiling(_renderBoundsWidth * 0.25);
				int _propertyColRightWidth = _renderBoundsWidth - _propertyColLeftWidth;

				for (int colIndex = 0; colIndex < 2; colIndex++)
				{
					//create a textbox for the name
					Aspose.Slides.Shape _shape = _slide.Shapes.AddRectangle(_currentPosition.X + (colIndex == 1 ? _propertyColLeftWidth : 0), _currentPosition.Y, colIndex == 0 ? _propertyColLeftWidth : _propertyColRightWidth, 200);
					Aspose.Slides.TextFrame _shapeTF = _shape.AddTextFrame("");
					string _shapeValue = "";
					Aspose.Slides.Paragraph _shapePara = _shapeTF.Paragraphs[0];

					// Replaces the frame's first paragraph with a copy of the layout's default
					// paragraph so its formatting applies. Adding before removing leaves the copy
					// at index 0.
					if (_slideLayout.DefaultParagraph != null)
					{
						_shapePara = new Aspose.Slides.Paragraph(_slideLayout.DefaultParagraph);
						_shapeTF.Paragraphs.Add(_shapePara);
						_shapeTF.Paragraphs.RemoveAt(0);
					}

					Aspose.Slides.Portion _shapePort = _shapePara.Portions[0];

					if (colIndex == 0) //field property name
					{
						_shapeValue = field.DisplayName;

						if (_backgroundStyle != "content_underline")
						{
							_shapePort.FontBold = true;
						}

						_shapePort.FontColor = GetExportCacheColorFromHTML(exportCache, "TableCellHeadingColor", "#000000");
					}
					else //field property value
					{
						// A null value formats as an empty string.
						_shapeValue = string.Format("{0}", value);
					}

					_shapePara.HasBullet = false;
					_shapePort.Text = _shapeValue;

					_shapeTF.LineFormat.ShowLines = false;
					_shapeTF.WrapText = true;

					// Only the value column gets URL parsing, and only when the cache option
					// allows it.
					if (colIndex == 1)
					{
						if (_optionCanParseLinks)
						{
							//parse URLs in text (if any found)
							builder.ParseTextFrameLinks(_shape, _onParseLinkForceURL);
						}
					}

					// Lets the frame auto-fit at the column width to measure the text height. It
					// then turns auto-fit off and pins that height, so the shape keeps a fixed
					// size from here on.
					_shapeTF.FitShapeToText = true;
					_shapeTF.Width = colIndex == 0 ? _propertyColLeftWidth : _propertyColRightWidth;
					int _shapeH = _shapeTF.Height;

					_shapeTF.FitShapeToText = false;
					_shapeTF.Height = _shapeH;

					// Y is set again after the resize so the shape's top stays on the cursor line.
					_shape.Y = _currentPosition.Y;

					// The row height is the taller of the two cells. For example, a label of 300
					// and a value of 900 give 900.
					_maxHeight = Math.Max(_maxHeight, _shape.ShapeRectangle.Height); //take the Y max value

					_slideShapes.Add(_shape);
				}

				#region 水平線

				Aspose.Slides.Shape _shapeHR = null;
				Dictionary<string, object> _hrArgs = new Dictionary<string, object>();

				// The underline style puts the divider under the value column only, at the row's
				// bottom. The default style fills the full row width and height.
				switch (_backgroundStyle)
				{
					case "content_underline":
						int _hr_Y = _currentPosition.Y + _maxHeight;

						_hrArgs["X1"] = _currentPosition.X + _propertyColLeftWidth;
						_hrArgs["Y1"] = _hr_Y;
						_hrArgs["X2"] = _currentPosition.X + _renderBoundsWidth;
						_hrArgs["Y2"] = _hr_Y;
						break;

					default:
						_hrArgs["X"] = _currentPosition.X;
						_hrArgs["Y"] = _currentPosition.Y;
						_hrArgs["Width"] = _renderBoundsWidth;
						_hrArgs["Height"] = _maxHeight;
						break;
				}

				_shapeHR = _fnAddRowBackgroundShape(_slide, _hrArgs);
				_slideShapes.Add(_shapeHR);

				#endregion

				// Moves the shared cursor down by the row height, ready for the next row.
				_currentPosition.Y = _currentPosition.Y + _maxHeight;

				#endregion
			}
			else
			{
				#region 属性データ行

				// Section mode treats value as a list and draws one line per item. Without
				// "ExportUserControlInstance" this mode draws nothing.
				if (renderArgs.ContainsKey("ExportUserControlInstance"))
				{
					object _exportUC = renderArgs["ExportUserControlInstance"];

					// Tells the generic overflow block at the end to skip this row, because this
					// branch handles overflow item by item.
					_forceGenerateSlide = true;

					OnExportGetFieldValue _fnGetFieldValue = null;
					string _no_Records_Message = "";

					// Each supported control type supplies both the empty-list message and the
					// delegate that turns an item into a label, link and icon.
					if (_exportUC is CExportCacheSectionDetailControl)
					{
						CExportCacheSectionDetailControl _sc = (CExportCacheSectionDetailControl)_exportUC;

						_no_Records_Message = _sc.NoRecordsMessage;
						_fnGetFieldValue = _sc.OnGetItemValue;
					}
					else if (_exportUC is CExportCachePropertyDetailRepositoryResourceControl)
					{
						CExportCachePropertyDetailRepositoryResourceControl _pc = (CExportCachePropertyDetailRepositoryResourceControl)_exportUC;

						_no_Records_Message = _pc.GetNoRecordsMessage();
						// A repository resource becomes its ResourceIDName as the label, with a
						// link to the resource's viewer page.
						_fnGetFieldValue = (mDtaItem, val) =>
						{
							IRepositoryResourceEntityBase _item = (IRepositoryResourceEntityBase)val;
							string _text = CLibraryUtils.ForceString(_item.ResourceIDName);
							string _href = ConstructModuleRedirectEntity(enCPluginEditorDataEntityType.RepositoryResource, _item.ResourceID, "viewer", null, "PluginEditor");

							return new CExportFieldValueBase
							{
								Label = _text,
								LinkURL = _href
							};
						};
					}

					// A value that is not a sequence of reference-type objects is treated as
					// empty, so the no-records message is drawn instead.
					IEnumerable<object> _dataList = value as IEnumerable<object>;

					if (_dataList == null)
					{
						_dataList = new object[0];
					}

					int _dataCount = _dataList.Count();
					bool _hasData = _dataCount > 0;

					// The icon edge length defaults to 32 when the cache has no usable value.
					int _iconSize = CLibraryUtils.ForceInt(exportCache.GetCacheItem<object>("LineItemIconSize"), 32);

					Func<Aspose.Slides.Slide, int, int, int, int, Aspose.Slides.Shape> _fnAddDividerShape = null;

					// The "|| !_hasData" clause makes the loop run once for an empty list to draw
					// the message row, and the break further down ends it. On overflow the index
					// is decremented so the same item is redrawn on a new slide.
					for (int _dataIndex = 0; _dataIndex < _dataCount || !_hasData; _dataIndex++)
					{
						//an instance of the datalist item
						object _dataItem = _hasData ? _dataList.ElementAt(_dataIndex) : null;

						//the value from the control
						CExportFieldValueBase _val = null;
						// Reset for each item, so that overflow handling only touches the current
						// item's shapes and height.
						_slideShapes = new List<Aspose.Slides.Shape>();
						_maxHeight = 0;

						if (_hasData)
						{
							// The delegate receives both the parent data item and the list
							// element.
							_val = _fnGetFieldValue(dataItem, _dataItem);
						}
						else
						{
							_val = new CExportFieldValueBase
							{
								Label = _no_Records_Message
							};
						}

						// A null value from the control draws an empty row instead of failing.
						if (_val == null)
						{
							_val = new CExportFieldValueBase();
						}

						// Captures _val so the same link styling can apply both to this shape and
						// to shapes that OnRenderShapeFitContent creates on later slides.
						Action<Aspose.Slides.Shape> _fnApplyPortionStyle = (vwShape) =>
						{
							if (_val.HasLink)
							{
								var _link = vwShape.AddLink();

								_link.SetExternalHyperlink(_val.LinkURL);

								vwShape.TextFrame.Paragraphs[0].Portions[0].FontColor = GetExportCacheColorFromHTML(exportCache, "ExternalLinkColor", "#2196F3");
							}
						};

						Aspose.Slides.Shape _expValIcon = null;

						int _valLeftX = _currentPosition.X;

						#region アイコン

						if (_val.HasIcon())
						{
							_expValIcon = builder.AddSlideImage(_slide, _val.IconFilePath, _valLeftX, _currentPosition.Y, _iconSize, _iconSize, _val.IsIconRounded, true);
							// Text starts right of the icon, shifted by the icon's rendered
							// height. For example, X 500 with an icon 32 high puts the text at
							// 532.
							_valLeftX = _valLeftX + _expValIcon.ShapeRectangle.Height;
							_maxHeight = Math.Max(_maxHeight, _expValIcon.ShapeRectangle.Height);

							_slideShapes.Add(_expValIcon);
						}

						#endregion

						Aspose.Slides.Shape _shape = _slide.Shapes.AddRectangle(_valLeftX, _currentPosition.Y, _renderBoundsWidth, 200);
						Aspose.Slides.TextFrame _shapeTF = _shape.AddTextFrame("");
						Aspose.Slides.Paragraph _shapePara = _shapeTF.Paragraphs[0];

						if (_slideLayout.DefaultParagraph != null)
						{
							_shapePara = new Aspose.Slides.Paragraph(_slideLayout.DefaultParagraph);
							_shapeTF.Paragraphs.Add(_shapePara);
							_shapeTF.Paragraphs.RemoveAt(0);
						}

						Aspose.Slides.Portion _shapePort = _shapePara.Portions[0];

						_shapePara.HasBullet = false;
						_shapePort.Text = CLibraryUtils.ForceString(_val.Label);

						_fnApplyPortionStyle(_shape);

						_shapeTF.LineFormat.ShowLines = false;
						_shapeTF.WrapText = true;

						_shapeTF.FitShapeToText = true;
						_shapeTF.Width = _renderBoundsWidth;
						int _shapeH = _shapeTF.Height;

						_shapeTF.FitShapeToText = false;
						_shapeTF.Height = _shapeH;

						_shape.Y = _currentPosition.Y;

						_slideShapes.Add(_shape);

						// Created on the first item and reused for every later item.
						if (_fnAddDividerShape == null)
						{
							_fnAddDividerShape = (currentSlide, x1, y1, x2, y2) =>
							{
								Aspose.Slides.Shape _line = currentSlide.Shapes.AddLine(new Point(x1, y1), new Point(x2, y2));
								_line.LineFormat.ForeColor = GetExportCacheColorFromHTML(exportCache, "DividerColor", "#F0F0F0");

								return _line;
							};
						}

						// Insets the divider by 2% on each side. For example, a width of 9000
						// gives a margin of 180, so the line runs from X+180 to X+8820.
						int _leftMargin = (int)Math.Ceiling(_renderBoundsWidth * 0.02);
						// The divider sits at the measured text bottom. When the icon is taller
						// than the text, the icon extends below the divider.
						int _currentY = _currentPosition.Y + _shapeH;
						Aspose.Slides.Shape _pt = _fnAddDividerShape(_slide, _valLeftX + _leftMargin, _currentY, _valLeftX + _renderBoundsWidth - _leftMargin, _currentY);

						_slideShapes.Add(_pt);

						_maxHeight = Math.Max(_maxHeight, _shape.ShapeRectangle.Height); //take the Y max value

						_currentPosition.Y = _currentPosition.Y + _maxHeight;

						// there are no more data items to process
						if (!_hasData)
						{
							break;
						}

						// The item crossed the layout bottom. Its text is either continued across
						// slides, or the whole item is moved to a new slide.
						if (_currentPosition.Y > _maxYEnd)
						{
							//the shape that overlapped the layout height
							Aspose.Slides.Shape _overlapRowShape = null;

							// Only a single-paragraph text box that is itself taller than the
							// whole layout counts as splittable. The test reads the item's text
							// box _shape, while _s only supplies the bottom edge being compared.
							foreach (Aspose.Slides.Shape _s in _slideShapes)
							{
								int _finalY = _s.Y + _s.Height;

								if (_finalY > _maxYEnd && _shape.TextFrame != null && CLibraryUtils.ForceString(_shape.TextFrame.Text) != "" && _shape.Height > _slideLayout.Size.Height && _shape.TextFrame.Paragraphs != null && _shape.TextFrame.Paragraphs.Count == 1)
								{
									_overlapRowShape = _shape;
									break;
								}
							}

							// Nothing is splittable, so the item's shapes are removed, a new slide
							// is cloned and the cursor is reset. The decrement then makes the loop
							// redraw the same item. For example, index 3 becomes 2 and the loop's
							// increment brings it back to 3.
							if (_overlapRowShape == null)
							{
								//delete all temporary shapes for this data row
								//because there are no target shapes that can accomodate the overflow
								foreach (Aspose.Slides.Shape _s in _slideShapes)
								{
									_slide.Shapes.Remove(_s);
								}

								_slide = builder.CloneSlide(_slideLayout, ref _slideIndex, _slideShapeTokenValues);
								_currentPosition.Y = _slideLayout.StartPosition.Y;

								// Updated at once, so renderArgs names the current slide even if a
								// later step reads it.
								renderArgs["Slide"] = _slide;
								renderArgs["Position"] = _slideIndex;

								_dataIndex--;
							}
							else
							{
								//delete all temporary shapes for this data row
								//because some of the shapes should be rendered on the new target slide
								foreach (Aspose.Slides.Shape _s in _slideShapes)
								{
									//cannot delete text frames since they may contain items that returned
									//true when checking initial layout shapes for the right target shape
									//(this is special for this render only)
									if (_s.TextFrame == null)
									{
										_slide.Shapes.Remove(_s);
									}
								}

								// OnRenderShapeFitContent reads and updates these entries.
								// Afterwards "Slide", "Position" and "LastRenderedTextShape" are
								// read back as the slide, index and last text shape it ended with.
								renderArgs["Slide"] = _slide;
								renderArgs["Position"] = _slideIndex;
								renderArgs["SlideShapeTokens"] = _slideShapeTokenValues;
								renderArgs["LastRenderedTextShape"] = null;

								// Tags the overflowing shape with %%TARGET%% before its text is
								// handed on, with continuation starting at the layout's start Y.
								_overlapRowShape.AlternativeText = "%%TARGET%%";

								builder.OnRenderShapeFitContent
								(
									_overlapRowShape.TextFrame.Text,
									new CPosition
									{
										X = _overlapRowShape.X,
										Y = _slideLayout.StartPosition.Y
									},
									_slideLayout,
									renderArgs,
									(vwShape) =>
									{
										_fnApplyPortionStyle(vwShape);
									}
								);

								_slide = (Aspose.Slides.Slide)renderArgs["Slide"];
								_slideIndex = (int)renderArgs["Position"];
								_overlapRowShape = renderArgs["LastRenderedTextShape"] as Aspose.Slides.Shape;

								// Only the underline style redraws a divider, under the last
								// continued text shape. Other styles get no background there.
								if (_overlapRowShape != null && _backgroundStyle == "content_underline")
								{
									Dictionary<string, object> _hrArgs = new Dictionary<string, object>();

									_hrArgs.Add("X1", _overlapRowShape.X);
									_hrArgs.Add("Y1", _overlapRowShape.Y + _overlapRowShape.Height);
									_hrArgs.Add("X2", _overlapRowShape.X + _overlapRowShape.Width);
									_hrArgs.Add("Y2", _overlapRowShape.Y + _overlapRowShape.Height);

									var _shapeHR = _fnAddRowBackgroundShape(_slide, _hrArgs);
								}
							}
						}
						else
						{
							// Staying on the same slide leaves a 0.1 cm gap between items,
							// converted to slide units.
							_currentPosition.Y = _currentPosition.Y + CPresentationV2.ConvertFromCM(0.1);
						}
					}
				}

				#endregion
			}

			#region デフォルトのエクスポートアクション（エディターコントローラーアクションのエクスポートをオーバーライドしている場合）

			// Generic overflow handling for property-mode rows. Section mode with a control set
			// _forceGenerateSlide and skips it.
			if (!_forceGenerateSlide && _currentPosition.Y > _maxYEnd)
			{
				// IsRecursiveCall marks the second attempt, made after the row has already been
				// moved to a fresh slide.
				bool _isRecursiveCall = renderArgs.ContainsKey("IsRecursiveCall") && CLibraryUtils.ForceBool(renderArgs["IsRecursiveCall"], false);
				bool _isInitOverflow = true;
				Aspose.Slides.Shape _overlapRowShape = null;

				if (!_isRecursiveCall)
				{
					// On the first attempt, looks for a text shape that crosses the bottom, is
					// taller than the layout and has one paragraph. Finding one means its text is
					// continued instead of the row being moved.
					foreach (Aspose.Slides.Shape _s in _slideShapes)
					{
						int _finalY = _s.Y + _s.Height;

						if (_finalY > _maxYEnd && _s.TextFrame != null && CLibraryUtils.ForceString(_s.TextFrame.Text) != "" && _s.Height > _slideLayout.Size.Height && _s.TextFrame.Paragraphs != null && _s.TextFrame.Paragraphs.Count == 1)
						{
							_isInitOverflow = false;
							_overlapRowShape = _s;
							break;
						}
					}
				}

				// On the retry the row already starts on a fresh slide and still overflows. Each
				// text shape crossing the bottom is cut to end at _maxYEnd, and FitTextToShape
				// scales its text to match. For example, a bottom of 7600 with a limit of 7000
				// loses 600 of height.
				if (_isRecursiveCall)
				{
					#region リサイズテキストの内容

					renderArgs.Remove("IsRecursiveCall");

					//factor all shapes that exceed the layout width to fit
					foreach (Aspose.Slides.Shape _s in _slideShapes)
					{
						int _finalY = _s.Y + _s.Height;

						if (_finalY > _maxYEnd && _s.TextFrame != null && CLibraryUtils.ForceString(_s.TextFrame.Text) != "")
						{

							Aspose.Slides.TextFrame tf = _s.TextFrame;
							tf.FitShapeToText = false;
							tf.Height = tf.Height - (_finalY - _maxYEnd);

							//factoring only the bounds is not enough, the text also within the bounds should proportionately decrease
							tf.FitTextToShape();
						}
					}

					// Returning a null "Slide" makes the next row drawn with these renderArgs
					// clone a new slide at the start of its call.
					_slide = null;

					#endregion
				}
				else if (_isInitOverflow)
				{
					//maximum possibility that the starting Y position was not aligned well
					foreach (Aspose.Slides.Shape _s in _slideShapes)
					{
						_slide.Shapes.Remove(_s);
					}

					_slide = builder.CloneSlide(_slideLayout, ref _slideIndex, _slideShapeTokenValues);
					_currentPosition.Y = _slideLayout.StartPosition.Y;

					renderArgs["IsRecursiveCall"] = true;
					renderArgs["Slide"] = _slide;
					renderArgs["Position"] = _slideIndex;

					// The nested call reads the same IsOdd and writes its negation, and this call
					// writes the same value at the end, so the parity advances once. Only Position
					// is read back. Slide is later written from this call's clone, and the shared
					// cursor carries the nested Y.
					OnRenderPowerPointPropertyRow(builder, exportCache, field, dataItem, value, renderArgs);
					renderArgs.Remove("IsRecursiveCall");

					_slideIndex = (int)renderArgs["Position"];
				}
				else if (_overlapRowShape != null)
				{
					#region 目標形状にアウトスティッチを移動する

					// Only the first portion of the first paragraph is carried over to the
					// continuation.
					Aspose.Slides.TextFrame _shapeTF = _overlapRowShape.TextFrame;
					string value2 = CLibraryUtils.ForceString(_shapeTF.Paragraphs[0].Portions[0].Text);

					foreach (Aspose.Slides.Shape _s in _slideShapes)
					{
						//can't delete text frames since they may contain items that return true when checking initial layout shapes for target shape (this is special for this render only)
						if (_s.TextFrame == null)
						{
							_slide.Shapes.Remove(_s);
						}
					}

					renderArgs["Slide"] = _slide;
					renderArgs["Position"] = _slideIndex;
					renderArgs["SlideShapeTokens"] = _slideShapeTokenValues;
					renderArgs["LastRenderedTextShape"] = null;
					_overlapRowShape.AlternativeText = "%%TARGET%%";

					// This continuation applies URL parsing to the new shapes instead of link
					// styling.
					builder.OnRenderShapeFitContent
					(
						value2,
						new CPosition
						{
							X = _overlapRowShape.X,
							Y = _slideLayout.StartPosition.Y
						},
						_slideLayout,
						renderArgs,
						(vwShape) =>
						{
							if (_optionCanParseLinks)
							{
								//parse URLs in text (if any found)
								builder.ParseTextFrameLinks(vwShape, _onParseLinkForceURL);
							}
						}
					);

					_overlapRowShape = renderArgs["LastRenderedTextShape"] as Aspose.Slides.Shape;
					_slide = (Aspose.Slides.Slide)renderArgs["Slide"];
					_slideIndex = (int)renderArgs["Position"];

					if (_overlapRowShape != null && _backgroundStyle == "content_underline")
					{
						Dictionary<string, object> _hrArgs = new Dictionary<string, object>();

						_hrArgs.Add("X1", _overlapRowShape.X);
						_hrArgs.Add("Y1", _overlapRowShape.Y + _overlapRowShape.Height);
						_hrArgs.Add("X2", _overlapRowShape.X + _overlapRowShape.Width);
						_hrArgs.Add("Y2", _overlapRowShape.Y + _overlapRowShape.Height);

						var _shapeHR = _fnAddRowBackgroundShape(_slide, _hrArgs);
					}

					#endregion
				}
			}

			#endregion

			// Flips the parity so the next row alternates colors, and hands the current slide and
			// index back to the caller.
			renderArgs["IsOdd"] = !_odd;
			renderArgs["Slide"] = _slide;
			renderArgs["Position"] = _slideIndex;
		}

		/// <summary>
		/// Excelの属性フィールドの解析を処理します。
		/// ExcelにPowerPointの属性レンダリングの実装がコントローラーの操作でオーバーライドされます。
		/// </summary>
		/// <param name="builder">ビルダー。</param>
		/// <param name="entityType">エンティティタイプ。</param>
		/// <param name="properties">プロパティ。</param>
		/// <param name="exportCache">エクスポートキャッシュ。</param>
		/// <param name="dataList">データリスト。</param>
		/// <param name="row">行。</param>
		/// <param name="col">列。</param>
		/// <param name="isSectionDetail">空白の末尾セルを結合するかどうか。</param>
		public virtual void OnRenderExcelPropertyDataRows(CExcel builder, System.Type entityType, CPropertyDetails properties, IExportCacheEditorReport exportCache, List<object> dataList, ref int row, ref int col, bool isSectionDetail = false)
		{
			// Section detail sheets merge the blank cells under fields that end before the
			// record's last row.
			bool isMergeBlankSuffixCells = isSectionDetail; // section detail sheets merge the blank suffix cells
			// Each item is one record starting at row. Both row and col are ref, so the caller
			// continues after the last record.
			for (int vwTimeIndex = 0; vwTimeIndex < dataList.Count; vwTimeIndex++)
			{
				// Index 0 counts as odd here, and styling receives the inverse of that flag.
				bool _odd = vwTimeIndex % 2 == 0;
				object _date = dataList[vwTimeIndex];

				// record with field label
				col = 0;

				// Styles the record's first row across one column per property before any value is
				// written.
				builder.ApplyCellRangeRenderStyles(row, 0, 1, properties.Count, false, !_odd);

				List<int> _suffixCellCounts = null;

				if (isMergeBlankSuffixCells)
				{
					_suffixCellCounts = new List<int>();
				}

				// _rowPointer is not reset between fields, so a field that advances it shifts
				// where later fields of the same record are written.
				int _startRow = row;
				int _rowPointer = _startRow;

				foreach (CPropertyDetail field in properties)
				{
					bool _handled = false;
					object value = exportCache.GetItemPropertyValue(entityType, _date, field);

					// Datapicker fields are drawn by OnRenderExportField, which gets Row and
					// Column in its args and may report a new Row back.
					if (field.DataType == enCDataFormat.Datapicker)
					{
						Dictionary<string, object> _args = new Dictionary<string, object>();
						_args["Row"] = _rowPointer;
						_args["Column"] = col;

						OnRenderExportField(builder, exportCache, field, _date, value, _args);

						_handled = true;

						if (_args.ContainsKey("Row"))
						{
							_rowPointer = CLibraryUtils.ForceInt(_args["Row"], _rowPointer);
						}
					}

					if (!_handled) //handle rendering of the value silently to this cell
					{
						// Row and column go by ref, so any change the builder makes to them
						// carries over.
						builder.SetWorksheetCellText
						(
							ref _rowPointer,
							ref col,
							string.Format("{0}", value),
							builder.ActiveWorksheet.Index,
							false,
							false,
							0 //row (y) offset
						);
					}

					if (isMergeBlankSuffixCells)
					{
						// Records the row each field ended on, one entry per field in column
						// order.
						_suffixCellCounts.Add(_rowPointer);
					}

					col++;
				}

				// The record ends one row past the lowest row any field used. For example, with a
				// start of 10 and fields ending at 10, 12 and 11, the next record starts at 13.
				if (isMergeBlankSuffixCells && _suffixCellCounts.Any())
				{
					row = _suffixCellCounts.Max() + 1;
				}
				else
				{
					row++;
				}

				if (isMergeBlankSuffixCells)
				{
					// The record's height in rows, which is 3 in the example above.
					int _theRow = (row - _startRow);
					int _totalCols = properties.Count;

					builder.ApplyCellRangeRenderStyles(_startRow, 0, _theRow, _totalCols, false, !_odd);

					col = 0;

					for (int _colIdx = 0; _colIdx < _totalCols; _colIdx++)
					{
						int _suffixRow = _suffixCellCounts[_colIdx];
						int _renderCellCount = _suffixRow - _startRow + 1;

						// A column that ended above the record's bottom is merged from its last
						// row down. For example, a column ending at 10 has a count of 1, which is
						// below 3, so rows 10 to 12 merge. A column ending at 12 has a count of 3
						// and is left alone.
						if (_renderCellCount < _theRow)
						{
							int _startCell = _suffixRow;
							int _endCell = _startCell + (_theRow - _renderCellCount);

							var _suffixRange = builder.ActiveWorksheet.Cells[_startCell, _colIdx, _endCell, _colIdx];

							_suffixRange.Merge();
						}

						col++;
					}
				}
			}
		}

		/// <summary>
		/// エクスポートキャッシュから色を取得します（HTMLから変換済み）
		/// </summary>
		/// <param name="exportCache">エクスポートキャッシュ。</param>
		/// <param name="key">キー</param>
		/// <returns></returns>
		protected Color GetExportCacheColorFromHTML(IExportCacheEditorReport exportCache, string key, string defaultColorHex = null)
		{
			// Only a boxed Color counts as a hit, and any other cached type is treated as missing.
			Color? _result = exportCache.GetCacheItem<object>(key) as Color?;

			if (!_result.HasValue || _result == null)
			{
				// The default is stored under the key, so later calls with that key return it even
				// if they pass a different default.
				_result = ColorTranslator.FromHtml(defaultColorHex);
				exportCache.SetCacheItem(key, _result.Value);
			}

			return _result.Value;
		}

		#endregion

		#region プロパティチェック / オプション JSON / `C_PLATFORM_ALL or C_COMPONENT_ALL` のフィルター処理に使用：
		/// <summary>
		/// カスタムコンポーネントのプロパティオプションJSONをフィルターします：`C_PLATFORM_ALL or C_COMPONENT_ALL`
		/// </summary>
		/// <param name="type">フィルタータイプ。</param>
		/// <param name="search">検索値。</param>
		/// <param name="isCached">キャッシュされているかどうか。</param>
		/// <param name="isForceDisplayName">DisplayNameを強制的に表示するかどうか。</param>
		/// <returns></returns>
		protected virtual CEComponents GetOptionFilteredComponents<T>(enCPluginEditorComponentFilterType type, T search, bool isCached = true, bool isForceDisplayName = false)
		{
			CEComponents _result = null;
			string _key = null;

			if (isCached) //cache some long-waiting objects
			{
				// The key joins the enum's number and the search's string form. For example, type
				// 1 with a search of true gives "PluginEditorFilter_1_True".
				_key = string.Format("PluginEditorFilter_{0}_{1}", (int)type, search);
				_result = CCacheManager.GetCacheItemEntity<CEComponents>(_key);
			}

			if (_result == null)
			{
				//always get all the components
				CEComponents _cePlatforms = CSCComponent.Instance().GetByForeignKey(0, enColComponent.TYPE_ID, true /*including deleted*/, 0, 0);

				if (_cePlatforms == null)
				{
					_cePlatforms = new CEComponents();
				}

				// The Default type returns the full list unfiltered.
				if (type == enCPluginEditorComponentFilterType.Default)
				{
					_result = _cePlatforms;
				}
				else
				{
					//initialize the collection as the filtered type
					_result = new CEComponents();

					string _jsonSearch = null;
					bool _hideObjectOption = false;

					// Maps the filter type to a dotted path inside each component's option JSON.
					// IsDisableRepository also sets the object-option flag passed to the matcher.
					switch (type)
					{
						case enCPluginEditorComponentFilterType.ResourceCategory:
							_jsonSearch = "UserHomeView.IsIncludeResourceCategory";
							break;

						case enCPluginEditorComponentFilterType.IsDisableRepository:
							_jsonSearch = "IsDisableRepository";
							_hideObjectOption = true;
							break;
					}

					// For example, "UserHomeView.IsIncludeResourceCategory" splits into
					// "UserHomeView" and "IsIncludeResourceCategory".
					string[] _searches = _jsonSearch.Split(new string[] { "." }, StringSplitOptions.None);

					foreach (CEComponent _p in _cePlatforms)
					{
						// A component is kept when IsPropertyMatchOptionJSON reports a match for
						// search at that path.
						bool _isMatch = IsPropertyMatchOptionJSON<T>(search, _searches, _p.OptionJSON, _hideObjectOption);

						if (_isMatch)
						{
							_result.Add(_p);
						}
					}
				}

				// Changes the entities themselves. The key does not include isForceDisplayName, so
				// the first call to cache a type and search decides whether names were filled.
				if (isForceDisplayName)
				{
					foreach (CEComponent _r in _result)
					{
						if (CLibraryUtils.ForceString(_r.DisplayName) == "")
						{
							_r.DisplayName = _r.Name;
						}
					}
				}

				if (isCached)
				{
					// Stores the result for later calls with the same type and search, which then
					// skip loading and filtering.
					CCacheManager.SetAbsoluteCacheItemEntity<CEComponents>(_result, _key);
				}
			}

			return _result;
		}

		/// <summary>
		/// カスタムプラットフォームのプロパティオプションJSONをフィルターします：`C_PLATFORM_ALL or C_COMPONENT_ALL`
		/// </summary>
		/// <param name="type">フィルタータイプ。</param>
		/// <param name="search">検索値。</param>
		/// <param name="isCached">キャッシュされているかどうか。</param>
		/// <param name="isForceDisplayName">DisplayNameを強制的に表示するかどうか。</param>
		/// <returns></returns>
		protected virtual CEPlatforms GetOptionFilteredPlatforms<T>(enCPluginEditorPlatformFilterType type, T search, bool isCached = true, bool isForceDisplayName = false)
		{
			CEPlatforms _result = null;
			string _key = null;

			if (isCached) //cache some long-waiting objects
			{
				// A separate key prefix keeps platform results apart from component results that
				// share a type number and search.
				_key = string.Format("PluginEditorFilterPlatform_{0}_{1}", (int)type, search);
				_result = CCacheManager.GetCacheItemEntity<CEPlatforms>(_key);
			}

			if (_result == null)
			{
				//always get all the platforms
				CEPlatforms _cePlatforms = CSCPlatform.Instance().GetByForeignKey(0, 0, (enColPlatform.UPDATED_ON_START_DATE | enColPlatform.UPDATED_ON_END_DATE), true, 0, 0);

				if (_cePlatforms == null)
				{
					_cePlatforms = new CEPlatforms();
				}

				// The All type returns the full list unfiltered.
				if (type == enCPluginEditorPlatformFilterType.All)
				{
					_result = _cePlatforms;
				}
				else
				{
					//initialize the collection as the filtered type
					_result = new CEPlatforms();

					string _jsonSearch = null;
					bool _hideObjectOption = false;

					// Same path mapping as for components, using the platform option paths.
					switch (type)
					{
						case enCPluginEditorPlatformFilterType.IsUnmanaged:
							_jsonSearch = "UserHomeView.IsUnmanaged";
							break;

						case enCPluginEditorPlatformFilterType.IsDisableRepository:
							_jsonSearch = "IsDisableRepository";
							_hideObjectOption = true;
							break;
					}

					string[] _searches = _jsonSearch.Split(new string[] { "." }, StringSplitOptions.None);

					foreach (CEPlatform _p in _cePlatforms)
					{
						bool _isMatch = IsPropertyMatchOptionJSON<T>(search, _searches, _p.OptionJSON, _hideObjectOption);

						if (_isMatch)
						{
							_result.Add(_p);
						}
					}
				}

				// As with components, this changes the loaded platforms, and the cache key does
				// not depend on this flag.
				if (isForceDisplayName)
				{
					foreach (CEPlatform _r in _result)
					{
						if (CLibraryUtils.ForceString(_r.DisplayName) == "")
						{
							_r.DisplayName = _r.Name;
						}
					}
				}

				if (isCached)
				{
					// Caches the result under the key built at the start of the call.
					CCacheManager.SetAbsoluteCacheItemEntity<CEPlatforms>(_result, _key);
				}
			}

			return _result;
		}
		#endregion
	}
}
