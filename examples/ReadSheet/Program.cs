/*
 * Fills the range configuration and value singletons with a small sheet, has a PBODSEntity read
 * its graph from them, and prints it. It then writes the graph to a JSON file in the temp folder,
 * loads it back and prints it again. PutSheet has to run first because DataReaderBase takes every
 * range's cells from RangeValueCache, which Put fills, and a range with no cached values reads as
 * null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Jalnovik.EDS.ExcelAddIn.Business.PBODS;
using Jalnovik.EDS.ExcelAddIn.Core.Cache;
using Jalnovik.EDS.ExcelAddIn.DataEntityBase;
using Jalnovik.EGI.PlatformService.Contract.Dto;
using Velririx.EDS.EPD.File.Data;

namespace ReadSheet
{
    /// <summary>
    /// Does the host's part, which the add-in and Excel do for real: puts a small PBODS sheet's
    /// range configurations and values in, then reads, saves and loads the entity graph.
    /// </summary>
    public class Program
    {
        public static void Main()
        {
            PutSheet();
            PBODSEntity entity = new PBODSEntity();
            entity.ReadSheetInfo();
            Console.WriteLine("Read from the sheet:");
            Print(entity);

            // A fixed name in the temp folder, so each run overwrites the file of the last one.
            string file = Path.Combine(Path.GetTempPath(), "PBODSEntity.json");
            entity.Serialize(file);
            // Deserialize hands back a new PBODSEntity, as the tests check with NotSame, so
            // printing loaded shows only what the JSON round trip kept.
            PBODSEntity loaded = entity.Deserialize(file);
            Console.WriteLine("Loaded from " + file + ":");
            Print(loaded);
        }

        /// <summary>
        /// What the add-in puts in after reading the workbook. Table, PartInfo and Drawing lie side
        /// by side on sheet rows 31 to 35; PartMaterial and DrawingScale are attached beside them.
        /// </summary>
        private static void PutSheet()
        {
            // Row 0 of each array holds the field names, so with StartRow 1 the title cell lies on
            // sheet row 2.
            Put("Title", 1, new object[,] { { "Name" }, { "Casing string strength" } });
            Put("TitleCA", 3, new object[,] { { "Name" }, { "CasingStrength" } });
            // Cells stay numbers here; DataReaderBase turns each into text with the invariant
            // culture, so 244.5 reads as "244.5" on any locale.
            Put("Input", 5, new object[,] { { "ID", "Value" }, { "D", 244.5 }, { "t", 11.99 } });
            Put("PropInput1", 8, new object[,] { { "ID", "Value" }, { "L", 3000 } });
            Put("Internal", 10, new object[,] { { "ID" }, { "A" } });
            // CreateEntity copies each cell into Data and into the FormulaEntity string property
            // of the same name, which Print reads.
            Put("Formula", 12, new object[,] { { "ID", "PropertyName", "FormulaDetailLinkupValue" }, { "1", "A", "PI()*(D^2-(D-2*t)^2)/4" } });
            Put("PropFormula1", 14, new object[,] { { "ID", "PropertyName", "FormulaDetailLinkupValue" }, { "2", "W", "A*L*7.85E-6" } });
            Put("PropTitle1", 16, new object[,] { { "PropId", "PropInternalPara" }, { "5", "W" }, { "6", null } });
            // T1 starts on row 31 with sub-entity D<300, and the empty row 32 extends both. Row 33
            // has no ID, so it extends T1 to 33, but its Condition starts a second sub-entity
            // there. T2 on row 34 has no Condition, so it gets no sub-entities, and row 35 extends
            // it to 34-35.
            Put("Table", 30, new object[,]
            {
                { "ID", "Remark", "TableType", "Condition" },
                { "T1", "Casing", "Pipe", "D<300" },
                { null, null, null, null },
                { null, null, null, "D>=300" },
                { "T2", "Coupling", "Fitting", null },
                { null, null, null, null },
            });
            // An empty first cell extends the part above it: P-1 spans 31-32, P-2 row 33, P-3 rows
            // 34-35.
            Put("PartInfo", 30, new object[,] { { "PartNo" }, { "P-1" }, { null }, { "P-2" }, { "P-3" }, { null } });
            // StartRow is left 0; CheckAttachRangeConfig gives a range whose AssociateRange is
            // PartInfo the StartRow 30, so J55 shares row 31 with P-1.
            Put("PartMaterial", 0, new object[,] { { "Material" }, { "J55" }, { null }, { "N80" }, { "K55" }, { null } }, "PartInfo");
            // Only the last row is empty, so D-301 spans 34-35 and each other drawing one row.
            Put("Drawing", 30, new object[,] { { "DrawingNo" }, { "D-101" }, { "D-102" }, { "D-201" }, { "D-301" }, { null } });
            Put("DrawingScale", 0, new object[,] { { "Scale" }, { "1:1" }, { "1:2" }, { "1:5" }, { null }, { null } }, "Drawing");
            // A 0 cell reads as "0", not empty, so (0, 0) on row 41 still starts an entity.
            Put("XYTable", 40, new object[,] { { "X", "Y" }, { 0, 0 }, { 1, 2.5 } });
        }

        /// <summary>
        /// Replaces any configuration and values already stored under the name.
        /// </summary>
        private static void Put(string name, int startRow, object[,] values, string associateRange = null)
        {
            EpdRangeFullInfoDto rangeFullInfo = new EpdRangeFullInfoDto { Name = name, StartRow = startRow, AssociateRange = associateRange };
            FileData.Instance.RangeConfigInfoCollections[name] = new EpdRangeInfoDto { RangeFullInfo = rangeFullInfo };
            RangeValueCache.Instance.Values[name] = values;
        }

        private static void Print(PBODSEntity entity)
        {
            // Expects both title ranges to hold a Name row; with no TitleCA values the tests
            // expect TitleId to be null.
            Console.WriteLine("  Title: " + entity.Title.Data["Name"] + " (" + entity.TitleId.Data["Name"] + ")");
            Console.WriteLine("  Inputs: " + string.Join(", ", entity.InputParameters.Select(o => o.Data["ID"] + " = " + o.Data["Value"])));
            Console.WriteLine("  Formulas: " + string.Join("; ", entity.Formulas.Select(o => o.PropertyName + " = " + o.FormulaDetailLinkupValue)));
            foreach (TableEntityBase table in entity.TableEntitys)
            {
                // A table without conditions has a null SubEntityList, so it is printed as its own
                // only entry.
                foreach (TableEntityBase subEntity in table.SubEntityList ?? new List<TableEntityBase> { table })
                {
                    string condition;
                    // TryGetValue leaves condition null when the cell is missing, as for T2, which
                    // then prints "none".
                    subEntity.Data.TryGetValue("Condition", out condition);
                    Console.WriteLine("  Table " + subEntity.Data["ID"] + " (" + subEntity.Data["Remark"] + ", " + subEntity.TableType + "), condition "
                        + (condition ?? "none") + ", rows " + subEntity.RowRange.StartRow + "-" + subEntity.RowRange.EndRow);
                    foreach (PartInfoBase part in subEntity.PartInfoList)
                    {
                        Console.WriteLine("    Part " + part.Data["PartNo"] + " " + Attached(part.DataConfigableRang) + ", drawings: "
                            + string.Join(", ", part.PartDrawingList.Select(o => o.Data["DrawingNo"] + " " + Attached(o.DataConfigableRang))));
                    }
                }
            }
            Console.WriteLine("  XY table: " + string.Join(" ", entity.XyTableEntities.Select(o => "(" + o.Data["X"] + ", " + o.Data["Y"] + ")")));
        }

        /// <summary>
        /// Null means the entity got no attached row and prints "[]"; otherwise each range name is
        /// followed by all its Data values.
        /// </summary>
        private static string Attached(Dictionary<string, ConfigableEntity> ranges)
        {
            return ranges == null ? "[]" : "[" + string.Join(", ", ranges.Select(o => o.Key + " " + string.Join(" ", o.Value.Data.Values))) + "]";
        }
    }
}
