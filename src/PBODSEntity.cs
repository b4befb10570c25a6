/*
 * Loads one workbook's data into typed lists, with each list read from range configurations that
 * are looked up by find name and turned into entities through the inherited cache helpers. The
 * static constructor registers a PBODS reader factory for parts, drawings and tables in the shared
 * Readers map. ReadSheetInfo first snapshots the range configs into ConfigList, then fills titles,
 * parameters, limitations and formulas. It then walks every table, or each of its sub-entities, to
 * attach part rows, drawing rows and configurable values found inside their row ranges. Serialize
 * and Deserialize persist the whole entity to a file through ReaderHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalnovik.EDS.ExcelAddIn.Business.Base;
using Jalnovik.EDS.ExcelAddIn.Commons;
using Jalnovik.EDS.ExcelAddIn.DataEntityBase;
using Velririx.EDS.EPD.File.Data;
using Jalnovik.EGI.PlatformService.Contract.Dto;
using Jalnovik.EGI.PlatformService.Contract;
using System.Security.Cryptography;
using Jalnovik.EDS.ExcelAddIn.Core.Cache;

namespace Jalnovik.EDS.ExcelAddIn.Business.PBODS
{
    //GS规范
    public class PBODSEntity : FileEntity
    {
        /// <summary>
        /// Maps the entity types PartInfoBase, DrawingInfoBase and TableEntityBase to factories
        /// that build the matching PBODS reader from a range config; being a static constructor, it
        /// runs once, before the type is first used.
        /// </summary>
        static PBODSEntity()
        {
            Readers[typeof(PartInfoBase)] = config => new PBODSPartInfoReader(config);
            Readers[typeof(DrawingInfoBase)] = config => new PBODSPartDrawingReader(config);
            Readers[typeof(TableEntityBase)] = config => new PBODSTableReader(config);
        }

        /// <summary>
        /// 标题表名 标题表的ID
        /// </summary>
        public TitleCAEntity Title
        {
            get;
            set;
        }
        /// <summary>
        /// First entity read from the "TitleCA" range, kept separately from Title, which comes from
        /// the "Title" range.
        /// </summary>
        public TitleCAEntity TitleId
        {
            get;
            set;
        }
        public List<LimitationEntity> Limitation
        {
            get;
            set;
        }

        public List<InputParameterEntity> InputParameters
        {
            get;
            set;
        }
        //主支管计算专用输入数据表
        public List<InputParameterEntity> InputParametersMainBranch
        {
            get;
            set;
        }
        //支管专用输入参数表
        public List<InputParameterEntity> InputParametersBranch
        {
            get;
            set;
        }

        public List<InternalParameterEntity> InternalParameters
        {
            get;
            set;
        }
        //主支管计算专用中间结果表
        public List<InternalParameterEntity> InternalParametersMainBranch
        {
            get;
            set;
        }
        //标题属性数据范围信息IList
        public List<PropTitleRangeEntity> PropTitleRangeEntities
        {
            get;
            set;
        }
        //支管专用中间结果表
        public List<InternalParameterEntity> InternalParametersBranch
        {
            get;
            set;
        }
        public List<FormulaEntity> Formulas
        {
            get;
            set;
        }
        
        public List<TableEntityBase> TableEntitys
        {
            get;
            set;
        }
        public List<XYTableEntity> XyTableEntities
        {
            get;
            set;
        }

        public void ReadSheetInfo()
        {
            #region 全表格读取
            
          

            // ConfigList is set before any lookup because the PartInfo and Drawing filters further
            // down query it directly.
            ConfigList = FileData.Instance.RangeConfigInfoCollections.Select(o => o.Value).ToList<EpdRangeInfoDto>();

            IList<EpdRangeInfoDto> configRangeInfos = GetRangeConfigByFindName("Title");
            Title = GetEntityListFromCache<TitleCAEntity>(configRangeInfos).FirstOrDefault();
            //增加GS-01-AP31004 API 7C1 钻井/完井隔水导管套管柱强度计算标题表中对象英文名称的字段 	
            configRangeInfos = GetRangeConfigByFindName("TitleCA");
            TitleId = GetEntityListFromCache<TitleCAEntity>(configRangeInfos).FirstOrDefault();
            configRangeInfos = GetRangeConfigByFindName("Input");
            // Input and InputBranch fall back to empty lists, so later AddRange calls on them have
            // a list to add to.
            if (configRangeInfos != null)
            {
                InputParameters = GetEntityListFromCache<InputParameterEntity>(configRangeInfos);
            }
            else
            {
                InputParameters = new List<InputParameterEntity>();
            }
            configRangeInfos = GetRangeConfigByFindName("InputBranch");

            if (configRangeInfos != null)
            {
                InputParametersBranch = GetEntityListFromCache<InputParameterEntity>(configRangeInfos);
            }
            else
            {
                InputParametersBranch = new List<InputParameterEntity>();
            }
            // Without an "Internal" range InternalParameters is null at this point, also on a
            // second call. The PropInternal loop creates the list only when it has something to add.
            configRangeInfos = GetRangeConfigByFindName("Internal");
            if (configRangeInfos != null)
            {
                InternalParameters = GetEntityListFromCache<InternalParameterEntity>(configRangeInfos);
            }
            else
            {
                InternalParameters = null;
            }
            IList<EpdRangeInfoDto> configRangeInfoList = this.GetRangeConfigListByFindName("PropInternal");
            foreach(EpdRangeInfoDto configRangeInfo in configRangeInfoList)
            {
                if (configRangeInfo == null)
                {
                    continue;
                }
                if (InternalParameters == null)
                {
                    InternalParameters = new List<InternalParameterEntity>();
                }
                // A null read adds nothing; each PropInternal range is appended after the
                // "Internal" rows in config order.
                InternalParameters.AddRange(GetEntityListFromCache<InternalParameterEntity>(configRangeInfo) ?? new List<InternalParameterEntity>());
            }
           
           
            
           

            configRangeInfoList = this.GetRangeConfigListByFindName("PropInput");
            if (configRangeInfoList != null)
            {
                foreach (EpdRangeInfoDto configRangeInfo in configRangeInfoList)
                {
                    if (configRangeInfo == null)
                    {
                        continue;
                    }
                    if (InputParameters == null)
                    {
                        InputParameters = new List<InputParameterEntity>();
                    }
                    // PropInput rows are appended after the plain "Input" rows, so both kinds are
                    // held in InputParameters.
                    InputParameters.AddRange(GetEntityListFromCache<InputParameterEntity>(configRangeInfo) ?? new List<InputParameterEntity>());
                }

              
            }
            
            configRangeInfos = GetRangeConfigByFindName("InternalBranch");

            if (configRangeInfos != null)
            {
                InternalParametersBranch  = GetEntityListFromCache<InternalParameterEntity>(configRangeInfos);
            }
            else
            {
                InternalParametersBranch = new List<InternalParameterEntity>();
            }

            configRangeInfos = GetRangeConfigByFindName("Limitation");

            // Limitation and Formulas take the read result as is, with no empty-list fallback as
            // used for Input.
            Limitation = GetEntityListFromCache<LimitationEntity>(configRangeInfos);

            configRangeInfos = GetRangeConfigByFindName("Formula");

            Formulas = GetEntityListFromCache<FormulaEntity>(configRangeInfos);
            


             configRangeInfoList = this.GetRangeConfigListByFindName("PropFormula");
             // Rows from all PropFormula ranges are collected here first and sorted together
             // below, so they can interleave across ranges.
             List<FormulaEntity> propFormulas = new List<FormulaEntity>();
            if (configRangeInfoList != null)
            {
                foreach (EpdRangeInfoDto configRangeInfo in configRangeInfoList)
                {
                    //标段计算公式数据列表
                    if (Formulas == null)
                    {
                        Formulas = new List<FormulaEntity>();
                    }
                    List<FormulaEntity> tempFormulaEntityList = GetEntityListFromCache<FormulaEntity>(configRangeInfo);
                    if (tempFormulaEntityList != null)
                    {
                        // Each range is sorted and flagged on its own before the combined sort;
                        // because OrderBy is stable, equal RowIndex values keep their range order.
                        tempFormulaEntityList = tempFormulaEntityList.OrderBy(o => o.RowIndex).ToList();

                        tempFormulaEntityList.ForEach(o => o.IsPropFormula = true);

                        propFormulas.AddRange(tempFormulaEntityList);
                    }
                }
            }

             // Example: range A gives rows 5 and 2 and range B gives row 3; A sorts to 2,5, the
             // combined list is 2,5,3, and this sort yields 2,3,5, which is then appended after
             // the plain Formula rows.
             propFormulas = propFormulas.OrderBy(o => o.RowIndex).ToList();
              Formulas.AddRange(propFormulas);

              configRangeInfoList = this.GetRangeConfigListByFindName("PropTitle");

            // Replaced on every call, so running ReadSheetInfo again does not pile up title ranges
            // from the previous run.
            this.PropTitleRangeEntities = new List<PropTitleRangeEntity>();

            if (configRangeInfoList != null)
            {
                foreach (EpdRangeInfoDto configRangeInfo in configRangeInfoList)
                {
                    PropTitleRangeEntities.AddRange(GetEntityListFromCache<PropTitleRangeEntity>(configRangeInfo) ?? new List<PropTitleRangeEntity>());
                }
            }

            //把标题属性公式添加到Formulas

            foreach (PropTitleRangeEntity entity in PropTitleRangeEntities)
            {
                // Only title properties with a non-empty PropInternalPara become formulas; they
                // are appended after the sorted prop formulas, in PropTitle order, without
                // sorting.
                if (!string.IsNullOrEmpty(entity.PropInternalPara))
                {
                    FormulaEntity formulaEntity = new FormulaEntity();
                    // With PropId 7 this gives the property name "PartPropAssignDic(7)" and
                    // Data["ID"] "7"; the value linked to it is the PropInternalPara text.
                    formulaEntity.PropertyName = "PartPropAssignDic("+entity.PropId+")";
                    formulaEntity.FormulaDetailLinkupValue = entity.PropInternalPara;
                    formulaEntity.Data["ID"] = "" + entity.PropId;
                    formulaEntity.RowRange = entity.RowRange;
                    formulaEntity.IsPropFormula = true;
                    Formulas.Add(formulaEntity);
                }
            }



            configRangeInfos = GetRangeConfigByFindName("Table");

            TableEntitys = GetEntityListFromCache<TableEntityBase>(configRangeInfos);

            List<EpdRangeInfoDto> partInfoConfigs = GetRangeConfigByFindName("PartInfo");
            List<EpdRangeInfoDto> drawingConfigs = GetRangeConfigByFindName("Drawing");

            configRangeInfoList = this.GetRangeConfigListByFindName("PropTitle");
            // Configurable ranges attached to part or drawing rows: their AssociateRange names the
            // owner and IsFix equals 0.
            List<EpdRangeInfoDto> temppartConfigList = this.ConfigList.Where(p => p.RangeFullInfo.AssociateRange == "PartInfo" && p.RangeFullInfo.IsFix == 0).ToList<EpdRangeInfoDto>();
             List<EpdRangeInfoDto> templistpartdraw = this.ConfigList.Where(p => p.RangeFullInfo.AssociateRange == "Drawing" && p.RangeFullInfo.IsFix == 0).ToList<EpdRangeInfoDto>();

            int subnum = 1;
            TableEntityBase subentity = null ;
            // subnum and subentity decide what one table yields: a table with 3 sub-entities gives
            // three passes over SubEntityList[0..2], and a table without any gives one pass over
            // the table itself.
            foreach (TableEntityBase tableEntity in this.TableEntitys)
            {
                 subnum = 1;
                 subentity = null;
                if (tableEntity.SubEntityList != null && tableEntity.SubEntityList.Any())
                {
                    subnum = tableEntity.SubEntityList.Count;
                }
                else
                {
                    subentity = tableEntity;
                }
                for (int i = 0; i < subnum; i++)
                {
                    if (subentity == null)
                    {
                        // Only null when the table has sub-entities; it is reset to null at the
                        // end of each pass so the next index is picked.
                        subentity = tableEntity.SubEntityList[i];
                    }
                    // Part rows are read only inside the row range of the current table or
                    // sub-entity.
                    subentity.PartInfoList = FileEntity.GetEntityListFromCache<PartInfoBase>(partInfoConfigs, subentity.RowRange);

                    // Missing ID and Remark are copied from the parent table; values the
                    // sub-entity already has are kept.
                    if (!subentity.Data.ContainsKey("ID"))
                    {
                        subentity.Data.Add("ID", tableEntity.Data["ID"]);
                    }

                    if (!subentity.Data.ContainsKey("Remark"))
                    {
                        subentity.Data.Add("Remark", tableEntity.Data["Remark"]);
                    }

                    foreach (PartInfoBase entity in subentity.PartInfoList)
                    {
                        if (temppartConfigList != null && temppartConfigList.Count > 0)
                        {
                            foreach(EpdRangeInfoDto configurabel in temppartConfigList)
                            {
                                partInfoConfigs.ForEach(o =>
                                    {
                                        // CheckAttachRangeConfig is run between this configurable
                                        // range and every PartInfo config before its values are
                                        // read.
                                        CheckAttachRangeConfig(configurabel, o);
                                    });

                                // Configurable values are read within the part's own row range;
                                // only the first hit is stored, keyed by the range Name.
                                IList<ConfigableEntity> tempList = FileEntity.GetEntityListFromCache<ConfigableEntity>(configurabel, entity.RowRange);
                                if (tempList != null && tempList.Count > 0)
                                {
                                    if (entity.DataConfigableRang == null)
                                    {
                                        entity.DataConfigableRang = new Dictionary<string, ConfigableEntity>();
                                    }
                                    // If two configurable ranges share a Name, the first one read
                                    // is kept and the later one is skipped.
                                    if (!entity.DataConfigableRang.Keys.Contains(configurabel.RangeFullInfo.Name))
                                    {
                                        entity.DataConfigableRang.Add(configurabel.RangeFullInfo.Name, tempList[0]);
                                    }
                                }

                            }
                            
                        }

                        // Drawings are read only within the row range of their part.
                        entity.PartDrawingList = FileEntity.GetEntityListFromCache<DrawingInfoBase>(drawingConfigs, entity.RowRange);

                        
                        foreach (DrawingInfoBase entityDrawing in entity.PartDrawingList)
                        {
                            // With no drawing-configurable ranges there is nothing to attach, so
                            // the drawing loop stops at once.
                            if (templistpartdraw == null)
                            {
                                break;
                            }
                            if (templistpartdraw.Count <= 0)
                            {
                                break;
                            }

                            foreach(EpdRangeInfoDto configDraw in templistpartdraw){
                                drawingConfigs.ForEach(o =>
                                {
                                    CheckAttachRangeConfig(configDraw, o);
                                });
                                IList<ConfigableEntity> tempList = FileEntity.GetEntityListFromCache<ConfigableEntity>(configDraw, entityDrawing.RowRange);
                                if (tempList != null && tempList.Count > 0)
                                {
                                    if (entityDrawing.DataConfigableRang == null)
                                    {
                                        entityDrawing.DataConfigableRang = new Dictionary<string, ConfigableEntity>();
                                    }
                                    // Unlike the part case there is no key check here, so two
                                    // drawing ranges with the same Name make Dictionary.Add throw.
                                    entityDrawing.DataConfigableRang.Add(configDraw.RangeFullInfo.Name, tempList[0]);
                                }
                            }
                        }
                    }

                    subentity = null;
                    
                }

                
            }

            //加入XYTable的读取
            IList<EpdRangeInfoDto> xyTableConfigs = GetRangeConfigByFindName("XYTable");
            // A missing XYTable range leaves an empty list rather than null.
            if (xyTableConfigs != null)
            {
                this.XyTableEntities = GetEntityListFromCache<XYTableEntity>(xyTableConfigs);

            }
            else
            {
                this.XyTableEntities = new List<XYTableEntity>();
            }

            #endregion
        }

        public void ReaderTest()
        { 
            this.ReadSheetInfo();
        }

        public void Serialize(string filename){

            // Writes the whole entity, including every list filled by ReadSheetInfo, to the named
            // file.
            ReaderHelper.Serialize<PBODSEntity>(filename,this);
        }

        public PBODSEntity Deserialize(string filename)
        {

            // Returns a new instance read from the file; the instance this is called on is left
            // unchanged.
            PBODSEntity entity = ReaderHelper.Deserialize<PBODSEntity>(filename);
            return entity;
        }
    }    
}
