/*
 * Serves planner lookup lists (sections, statuses, population groups, market cost types,
 * currencies and products) through a read-through cache. Each cached getter reads CCacheManager
 * under its key, calls a service client on a miss, replaces a null result with an empty collection
 * and stores it with absolute expiry. The template methods take the cached full section or status
 * list and keep only the entries linked to the given template. With no template they return the
 * full list. The status variant also saves any missing critical status links for the template
 * before caching them.
 */
using Welravia.Library;
using Welravia.Web.Utils;
using Welravia.Web.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using WebApplication;
using Project10.Business.Entities;
using Project10.Service.Client;
using Welravia.Library.Utils;

public partial class CProjectHandler10 : CProjectHandlerBase
{
   /// <summary>
   /// The full list is built once through FilteredPlannerSections(false) and then served from the
   /// cache until its absolute expiry.
   /// </summary>
   public CESection10s PlannerSections
    {
        get
        {
            CESection10s _sections = CCacheManager.GetCacheItem(CACHE_KEY_PLANNER_SECTIONS) as CESection10s;
            if (_sections == null)
            {
                _sections = FilteredPlannerSections(false);
                CCacheManager.SetAbsoluteCacheItem(CACHE_KEY_PLANNER_SECTIONS, _sections);
            }

            return _sections;
        }
    }

    public CESection10s PlannerTemplateSections(int? templateID)
    {
        CESection10s _result = new CESection10s();

        // Null and 0 both mean no template, and both map to the same cache key suffix of 0.
        bool _useTemplate = templateID.HasValue && templateID != null && templateID.Value != 0;
        string _cacheKey = string.Format(CACHE_KEY_PLANNER_TEMPLATE_SECTIONS_FORMAT, _useTemplate ? templateID.Value : 0);

        CEPlanTemplateSection10s _planTemplateSections = CCacheManager.GetCacheItem(_cacheKey) as CEPlanTemplateSection10s;
        // On a miss with no template, an empty collection is cached, so later calls skip the
        // service as well.
        if (_planTemplateSections == null)
        {
            if (_useTemplate)
            {
                _planTemplateSections = CSCPlanTemplateSection10.Instance().GetByForeignKey(templateID.Value, 0);
            }
            else
            {
                _planTemplateSections = new CEPlanTemplateSection10s();
            }

            // A null service reply is cached as empty. A real template with no links, for example
            // templateID 7, then yields an empty result rather than every section, because the
            // filter below matches nothing.
            if (_planTemplateSections == null)
            {
                _planTemplateSections = new CEPlanTemplateSection10s();
            }

            CCacheManager.SetAbsoluteCacheItem(_cacheKey, _planTemplateSections);
        }

        CESection10s _sections = PlannerSections;
        if (_useTemplate)
        {
            // The filter walks PlannerSections, so the result keeps its Order, OrderText and Name
            // sort, not the template's own order.
            _result.AddRange(_sections.Where(o => _planTemplateSections.Any(s => s.SectionID == o.SectionID)));
        }
        else 
        {
            _result.AddRange(_sections);
        }

        return _result;
    }

    /// <summary>
    /// Leaves the raw link array off the result.
    /// </summary>
    public CTemplateStatusList10 PlannerTemplateStatusList(int? templateID)
    {
        return PlannerTemplateStatusList(templateID, false);
    }

     public CTemplateStatusList10 PlannerTemplateStatusList(int? templateID, bool includeTemplateStatusList)
     {
        CTemplateStatusList10 _result = new CTemplateStatusList10();

        bool _useTemplate = templateID.HasValue && templateID != null && templateID.Value != 0;
        string _cacheKey = string.Format(CACHE_KEY_PLANNER_TEMPLATE_SECTIONS_FORMAT, _useTemplate ? templateID.Value : 0);

        CEPlanTemplateStatus10s _planTemplateStatusList = CCacheManager.GetCacheItem(_cacheKey) as CEPlanTemplateStatus10s;
        if (_planTemplateStatusList == null)
        {
            if (_useTemplate)
            {
                _planTemplateStatusList = CSCPlanTemplateStatus10.Instance().GetByForeignKey(templateID.Value, 0, 0);
                if (_planTemplateStatusList == null)
                {
                    _planTemplateStatusList = new CEPlanTemplateStatus10s();
                }

                // Every critical status ID missing from the template's links is saved as a new
                // top-level link (ParentID null) and appended. If one save throws, the exception
                // is logged, the remaining IDs are skipped, and the partial list is still cached
                // below.
                try
                {
                    // make sure all the critical status are always in there
                    foreach (int _statusID in PlannerCriticalStatusIDs)
                    {
                        if (!_planTemplateStatusList.Any(o => o.StatusID == _statusID))
                        {
                            CEPlanTemplateStatus10 _toAdd = new CEPlanTemplateStatus10();
                            _toAdd.TemplateID = templateID.Value;
                            _toAdd.StatusID = _statusID;
                            _toAdd.ParentID = null;

                            _toAdd = CSCPlanTemplateStatus10.Instance().Save(CAppManager.AppSettings, _toAdd, "save - critical status init");
                            _planTemplateStatusList.Add(_toAdd);
                        }
                    }
                }
                catch (Exception ex)
                {
                    CUtils.Log(ex, false);
                }

            }
            else
            {
                 _planTemplateStatusList = new CEPlanTemplateStatus10s();
            }

            if (_planTemplateStatusList == null)
            {
                _planTemplateStatusList = new CEPlanTemplateStatus10s();
            }

            CCacheManager.SetAbsoluteCacheItem(_cacheKey, _planTemplateStatusList);
        }

        // Statuses are taken from the list cached for enCETriState.YES and then narrowed to those
        // linked to the template.
        CEStatus10s _statusList = PlannerStatusList(enCETriState.YES);
        CEStatus10s _result2 = new CEStatus10s();
        if (_useTemplate)
        {
            _result2.AddRange(_statusList.Where(o => _planTemplateStatusList.Any(s => s.StatusID == o.StatusID)));
        }
        else 
        {
            _result2.AddRange(_statusList);
        }

        _result.StatusList = _result2;

        // The raw template links are copied into an array only when the caller asks for them.
        if (includeTemplateStatusList)
        {
            _result.PlanTemplateStatusList = _planTemplateStatusList.ToArray();
        }
        
        // Tells callers whether StatusList was filtered by a template or holds every status.
        _result.HasPlanTemplate = _useTemplate;

        return _result;
    }

    /// <summary>
    /// Not cached here. Each call queries the service with a first argument of 1 and a second of 1
    /// or 0 taken from the flag, then sorts by Order, then OrderText, then Name.
    /// </summary>
    public CESection10s FilteredPlannerSections(bool includeQuestionSections) 
    {
        CESection10s _result = new CESection10s();
        CESection10s _sections = CSCSection10.Instance().GetByForeignKey(1, includeQuestionSections ? 1 : 0);
        if (_sections == null)
        {
            _sections = new CESection10s();
        }

        _result = new CESection10s();
        _result.AddRange(
                         _sections
                        .OrderBy(o => o.Order)
                        .ThenBy(o2 =>  o2.OrderText)
                        .ThenBy(o2 => o2.Name));
        return _result;
    }

    /// <summary>
    /// A new array is built on each read, so callers can change their copy without affecting later
    /// reads.
    /// </summary>
    public int[] PlannerCriticalStatusIDs
    {
        get
        {
            return new int[] 
                            {
                                4,
                                3
                            };
        }
    }

    public int[] PlannerCriticalSectionIDs
    {
         get
        {
            return new int[] {
                                1,
                                21,
                                6,
                                30,
                                16
                            };
        }
    }

    /// <summary>
    /// Each isActive value gets its own cache entry through its integer value in the key, so
    /// UNKNOWN and YES are fetched and cached separately.
    /// </summary>
    public CEStatus10s PlannerStatusList(enCETriState isActive = enCETriState.UNKNOWN)
    {
        string _cacheKey = string.Format(CACHE_KEY_PLANNER_STATUS_LIST_FORMAT, (int)isActive);

        CEStatus10s _statusList = CCacheManager.GetCacheItem(_cacheKey) as CEStatus10s;
        if (_statusList == null)
        {
            CEStatus10s _pc_statusList = CSCStatus10.Instance().GetByForeignKey(0, 0, (int)isActive, -1, -1, 0, null, enColStatus10.None, true, 0, 0);

            if (_pc_statusList == null)
            {
                _pc_statusList = new CEStatus10s();
            }

            _statusList = new CEStatus10s();
            // Sorted by DisplayOrder, with Name breaking ties.
            _statusList.AddRange(_pc_statusList.OrderBy(o => o.DisplayOrder).ThenBy(o2 => o2.Name));

            CCacheManager.SetAbsoluteCacheItem(_cacheKey, _statusList);
        }

        return _statusList;
    }

    /// <summary>
    /// Not cached. Each read looks up currency IDs 1 and 2 by primary key and skips any that come
    /// back null or with CurrencyID 0, so the result holds zero to two items in that order.
    /// </summary>
    public CECurrency10s PlannerCurrencyList
    {
        get
        {
            CECurrency10s _result = new CECurrency10s();
            int[] _validTypes = { 1, 2 };

            foreach (int _id in _validTypes)
            {
                CECurrency10 _item = CSCCurrency10.Instance().GetByPrimaryKey(_id);
                if (_item != null && _item.CurrencyID != 0)
                {
                    _result.Add(_item);
                }
            }

            return _result;
        }
    }

    public CEPopulationGroup10s PlannerPopulationGroupList
    {
        get
        {
            // Same read-through pattern as the other cached lists: the fetch is filtered by
            // PopGroupFilter, and a null reply is stored as empty.
            CEPopulationGroup10s _popGroups = CCacheManager.GetCacheItem(CACHE_KEY_PLANNER_POPULATION_GROUP_LIST) as CEPopulationGroup10s;
            if (_popGroups == null)
            {
                _popGroups = CSCPopulationGroup10.Instance().GetByForeignKey(enColPopulationGroup10.PopGroupFilter, true, 0, 0);
                if (_popGroups == null)
                {
                    _popGroups = new CEPopulationGroup10s();
                }

                CCacheManager.SetAbsoluteCacheItem(CACHE_KEY_PLANNER_POPULATION_GROUP_LIST, _popGroups);
            }

            return _popGroups;
        }
    }

    public CEMarketCostType10s PlannerMarketCostTypeList
    {
        get
        {
            // Cached under its own key. A null reply from the ChargeTypeFilter query is cached as
            // an empty list, so it is not retried until the entry expires.
            CEMarketCostType10s _result = CCacheManager.GetCacheItem(CACHE_KEY_PLANNER_MARKET_COST_TYPE_LIST) as CEMarketCostType10s;
            if (_result == null)
            {
                _result = CSCMarketCostType10.Instance().GetByForeignKey(enColMarketCostType10.ChargeTypeFilter, true, 0, 0);
                if (_result == null)
                {
                    _result = new CEMarketCostType10s();
                }

                CCacheManager.SetAbsoluteCacheItem(CACHE_KEY_PLANNER_MARKET_COST_TYPE_LIST, _result);
            }

            return _result;
        }
    }

    /// <summary>
    /// Not cached, so every read calls the product service again. The results are sorted by
    /// DisplayOrder, then Name.
    /// </summary>
    public CEProduct10s PlannerProductsList
    {
        get
        {
            CEProduct10s _result = new CEProduct10s();
            CEProduct10s _products = CSCProduct10.Instance().GetByForeignKey(null, 1, 1, -1, -1, 0);
            if (_products == null)
            {
                _products = new CEProduct10s();
            }

            _result.AddRange(_products.OrderBy(o => o.DisplayOrder)
                                      .ThenBy(o2 => o2.Name));

            return _result;
        }
    }
}
