/*
 * Checks the entity graph that PBODSEntity and the PBODS readers build from ranges configured in
 * FileData and cached in RangeValueCache. Each test describes a sheet through Put, one string per
 * row with cells split by '|', then reads it and compares the result as joined strings. The
 * asserts pin down row spans, how conditions split tables, how parts, drawings and attached ranges
 * line up by sheet row, and that reading twice or through a JSON round trip keeps the graph.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Jalnovik.EDS.ExcelAddIn.Business.PBODS;
using Jalnovik.EDS.ExcelAddIn.Core.Cache;
using Jalnovik.EDS.ExcelAddIn.DataEntityBase;
using Jalnovik.EGI.PlatformService.Contract.Dto;
using Velririx.EDS.EPD.File.Data;
using Xunit;

namespace Jalnovik.EDS.ExcelAddIn.Tests
{
    public class PBODSEntityTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, and both singletons are shared, so clearing
        /// them here keeps one test's ranges out of the next.
        /// </summary>
        public PBODSEntityTests()
        {
            FileData.Instance.RangeConfigInfoCollections.Clear();
            RangeValueCache.Instance.Values.Clear();
        }

        [Fact]
        public void ReadSheetInfoReadsEveryRangeIntoOneGraph()
        {
            PutSheet();
            PBODSEntity entity = new PBODSEntity();
            entity.ReaderTest();

            Assert.Equal("Casing CA", entity.Title.Data["Name"] + " " + entity.TitleId.Data["Name"]);
            Assert.Equal("I1 I2 PI1 PI2", Ids(entity.InputParameters));
            Assert.Equal("N1 PN1", Ids(entity.InternalParameters));
            // PropFormula rows follow the Formula rows in sheet-row order across ranges: C on row
            // 31, D on row 32 from PropFormula2, E on row 33. The last entry comes from PropTitle
            // row 7|X1; row 8 has an empty PropInternalPara and adds nothing.
            Assert.Equal("A B C D E PartPropAssignDic(7)", string.Join(" ", entity.Formulas.Select(o => o.PropertyName)));
            Assert.Equal("False False True True True True", string.Join(" ", entity.Formulas.Select(o => o.IsPropFormula)));
            // The PropTitle entry takes PropId as its ID and PropInternalPara as its formula
            // value.
            Assert.Equal("7 X1", entity.Formulas[5].Data["ID"] + " " + entity.Formulas[5].FormulaDetailLinkupValue);
            Assert.Equal("1", Ids(entity.XyTableEntities, "X"));

            TableEntityBase table1 = entity.TableEntitys[0];
            TableEntityBase table2 = entity.TableEntitys[1];
            // Row 61 starts T1 and its D<10 sub-entity, and row 62 extends both. Row 63 has an
            // empty ID and a Condition, so it extends T1 and starts the D>=10 sub-entity, which is
            // expected to carry T1's ID, Remark and type though its own row holds only the
            // Condition.
            Assert.Equal("T1 r1 Pipe D<10 61-62|T1 r1 Pipe D>=10 63-63", string.Join("|", table1.SubEntityList.Select(o =>
                o.Data["ID"] + " " + o.Data["Remark"] + " " + o.TableType + " " + o.Data["Condition"] + " " + o.RowRange.StartRow + "-" + o.RowRange.EndRow)));
            Assert.Null(table2.SubEntityList);
            // D-2 lies on row 62, where DrawingScale is empty, so it has no attached row and shows
            // "-".
            Assert.Equal("P-1(Steel) D-1(1:1) D-2(-)", Parts(table1.SubEntityList[0]));
            Assert.Equal("P-2(Iron) D-3(1:5)", Parts(table1.SubEntityList[1]));
            // P-3 starts on row 64, where PartMaterial is empty, and row 65 extends it so that D-4
            // falls within it.
            Assert.Equal("P-3(-) D-4(1:2)", Parts(table2));

            // A second read must not append: the formulas match those after ReaderTest.
            entity.ReadSheetInfo();
            Assert.Equal("A B C D E PartPropAssignDic(7)", string.Join(" ", entity.Formulas.Select(o => o.PropertyName)));
        }

        [Fact]
        public void SerializeThenDeserializeGivesANewInstanceWithTheSameGraph()
        {
            PutSheet();
            PBODSEntity entity = new PBODSEntity();
            entity.ReadSheetInfo();
            string file = Path.GetTempFileName();

            entity.Serialize(file);
            PBODSEntity loaded = entity.Deserialize(file);
            File.Delete(file);

            Assert.NotSame(entity, loaded);
            // Equal JSON text shows the whole nested graph survived, not only the top-level
            // object.
            Assert.Equal(JsonSerializer.Serialize(entity), JsonSerializer.Serialize(loaded));
            Assert.Equal("P-3(-) D-4(1:2)", Parts(loaded.TableEntitys[1]));
        }

        [Fact]
        public void TableReaderGivesSubEntitiesTheTypeOfTheirOwnTable()
        {
            // Row 2 has no ID, so it extends T1, and its Condition b starts a second sub-entity
            // whose own row has no TableType cell.
            Put("Table", 0, "ID|TableType|Condition", "T1|Pipe|a", "||b", "T2|Flange|c");

            List<TableEntityBase> tables = new PBODSTableReader(FileData.Instance.RangeConfigInfoCollections["Table"]).Read();

            Assert.Equal("Pipe Pipe", string.Join(" ", tables[0].SubEntityList.Select(o => o.TableType)));
            Assert.Equal("Flange", tables[1].SubEntityList.Single().TableType);
        }

        [Fact]
        public void MissingRangesAndRangesWithoutValuesAddNothing()
        {
            Put("Title", 0, "Name", "Casing");
            // Configured but given no values, so its reader returns null; the test expects TitleId
            // to stay null.
            Put("TitleCA", 0);
            Put("Input", 2, "ID", "I1");
            Put("PropInput1", 4);
            Put("PropInternal1", 6, "ID", "PN1");
            Put("Formula", 8, "ID|PropertyName", "F1|A");
            Put("Table", 10, "ID|Remark", "T1|r1");
            // No part values, so the table gets an empty PartInfoList rather than null.
            Put("PartInfo", 10);
            PBODSEntity entity = new PBODSEntity();

            entity.ReadSheetInfo();
            // Reading twice checks that entities are not appended a second time, so I1 and PN1
            // appear once.
            entity.ReadSheetInfo();

            Assert.Equal("I1", Ids(entity.InputParameters));
            Assert.Equal("PN1", Ids(entity.InternalParameters));
            Assert.Null(entity.TitleId);
            Assert.Null(entity.Limitation);
            Assert.Empty(entity.XyTableEntities);
            Assert.Empty(entity.TableEntitys.Single().PartInfoList);
        }

        [Fact]
        public void PartAndDrawingReadersExtendAnEntityOverRowsWithAnEmptyFirstCell()
        {
            // Row 12's empty PartNo extends P-1 to 11-12, and its b is dropped because Data keeps
            // only the first row.
            Put("PartInfo", 10, "PartNo|Name", "P-1|a", "|b", "P-2|c");
            // Row 21 is empty before any drawing and is skipped; rows 23 and 24 extend D-1 to
            // 22-24.
            Put("Drawing", 20, "DrawingNo", "", "D-1", "", "");

            List<PartInfoBase> parts = new PBODSPartInfoReader(FileData.Instance.RangeConfigInfoCollections["PartInfo"]).Read();
            List<DrawingInfoBase> drawings = new PBODSPartDrawingReader(FileData.Instance.RangeConfigInfoCollections["Drawing"]).Read();

            Assert.Equal("P-1 a 11-12|P-2 c 13-13", string.Join("|", parts.Select(o =>
                o.Data["PartNo"] + " " + o.Data["Name"] + " " + o.RowRange.StartRow + "-" + o.RowRange.EndRow)));
            Assert.Equal("D-1 22-24", string.Join("|", drawings.Select(o => o.Data["DrawingNo"] + " " + o.RowIndex + "-" + o.RowRange.EndRow)));
        }

        /// <summary>
        /// A sheet with every range kind; Table, PartInfo and Drawing lie side by side on rows 61 to 65.
        /// </summary>
        private static void PutSheet()
        {
            Put("Title", 1, "Name", "Casing");
            Put("TitleCA", 3, "Name", "CA");
            Put("Input", 5, "ID", "I1", "I2");
            Put("PropInput1", 8, "ID", "PI1");
            Put("PropInput2", 10, "ID", "PI2");
            Put("Internal", 12, "ID", "N1");
            Put("PropInternal1", 14, "ID", "PN1");
            // The lone "|" splits into two empty cells, so row 32 has an empty ID and only extends
            // P1.
            Put("PropFormula1", 30, "ID|PropertyName", "P1|C", "|", "P3|E");
            Put("PropFormula2", 31, "ID|PropertyName", "P2|D");
            Put("Formula", 40, "ID|PropertyName", "F1|A", "F2|B");
            Put("PropTitle1", 50, "PropId|PropInternalPara", "7|X1", "8|");
            Put("Table", 60, "ID|Remark|TableType|Condition", "T1|r1|Pipe|D<10", "|||", "|||D>=10", "T2|r2|Flange|", "|||");
            Put("PartInfo", 60, "PartNo", "P-1", "", "P-2", "P-3", "");
            // The test expects Steel on P-1 (row 61) and Iron on P-2 (row 63), the rows they share
            // once this range takes PartInfo's StartRow 60, as CheckAttachRangeConfig sets it.
            Put("PartMaterial", 0, "Material", "Steel", "", "Iron", "", "").RangeFullInfo.AssociateRange = "PartInfo";
            Put("Drawing", 60, "DrawingNo", "D-1", "D-2", "D-3", "", "D-4");
            Put("DrawingScale", 0, "Scale", "1:1", "", "1:5", "", "1:2").RangeFullInfo.AssociateRange = "Drawing";
            Put("XYTable", 70, "X|Y", "1|2");
        }

        /// <summary>
        /// Configures a range and, when rows are given, caches its cells: one string a row, cells
        /// split by '|', the first row the field names.
        /// </summary>
        private static EpdRangeInfoDto Put(string name, int startRow, params string[] rows)
        {
            EpdRangeInfoDto config = new EpdRangeInfoDto { RangeFullInfo = new EpdRangeFullInfoDto { Name = name, StartRow = startRow } };
            FileData.Instance.RangeConfigInfoCollections[name] = config;
            // With no rows the range is only configured, and its reader returns null.
            if (rows.Length > 0)
            {
                string[][] cells = rows.Select(o => o.Split('|')).ToArray();
                // The width comes from the header row: shorter rows leave null cells, and every
                // row must have no more cells than the header.
                object[,] values = new object[cells.Length, cells[0].Length];
                for (int i = 0; i < cells.Length; i++)
                {
                    for (int j = 0; j < cells[i].Length; j++)
                    {
                        values[i, j] = cells[i][j];
                    }
                }
                RangeValueCache.Instance.Values[name] = values;
            }
            return config;
        }

        /// <summary>
        /// Indexes Data directly, so an entity without the field throws.
        /// </summary>
        private static string Ids(IEnumerable<EntityBase> entities, string field = "ID")
        {
            return string.Join(" ", entities.Select(o => o.Data[field]));
        }

        private static string Parts(TableEntityBase table)
        {
            return string.Join(" ", table.PartInfoList.Select(part => part.Data["PartNo"] + "(" + Attached(part.DataConfigableRang, "PartMaterial", "Material") + ") "
                + string.Join(" ", part.PartDrawingList.Select(drawing => drawing.Data["DrawingNo"] + "(" + Attached(drawing.DataConfigableRang, "DrawingScale", "Scale") + ")"))));
        }

        private static string Attached(Dictionary<string, ConfigableEntity> ranges, string name, string field)
        {
            // "-" marks an entity with no attached row; otherwise the named range must be present
            // in the dictionary.
            return ranges == null ? "-" : ranges[name].Data[field];
        }
    }
}
