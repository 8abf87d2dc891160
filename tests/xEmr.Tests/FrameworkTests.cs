/*
 * Runs on a fresh database from TestEnv.NewDb. It checks that the database holds its model name
 * and desktop id, and that these and a saved parameter come back from a second instance opened on
 * the same file. It also checks that an HL7 order whose OBR has no ORC above it still yields its
 * test.
 */
using System;
using System.IO;
using xEngine.Framework;
using Xunit;

namespace xEmr.Tests
{
    public class FrameworkTests
    {
        [Fact]
        public void NewDatabaseHoldsInfoAndKeepsDataOnReopen()
        {
            string dir = TestEnv.NewDb();
            Assert.Equal("xEmr", Common.m_db.Info.ParamString("xEmrModel", ""));
            Guid uid = new Guid(Common.m_db.Info.ParamString("EmrDesktopUI_Uid", "0"));
            Common.AddUpdateParam("sending_app", "LabApp");

            // A separate instance on the same file, so both values must be read back from it
            // rather than from Common.
            xEmrConfigDb again = xEmrConfigDb.OpenInstance(Path.Combine(dir, "xEmr.db"));
            Assert.Equal(uid.ToString(), again.Info.ParamString("EmrDesktopUI_Uid", "0"));
            Assert.Equal("LabApp", again.ReadParams(Common.me).ParamString("sending_app", ""));
        }

        [Fact]
        public void OrderWithoutOrcStillListsItsTests()
        {
            TestEnv.NewDb();
            // The OBR names the host code H-BMP, which must lead back through ts_hostitc to the
            // system test BMP.
            Common.m_db.InsertSysTest(new xSysTests { ts_code = "BMP", ts_name = "Basic panel", ts_hostitc = "H-BMP" });
            string hl7 = "MSH|^~\\&|HIS|HOSP|xEmr|LAB|20260101120000||ORM^O01|1|P|2.3\n" +
                         "PID|1|MRN7|INT7||Doe^Jane^Q||19800102|F\n" +
                         "OBR|1|S100||H-BMP^Basic panel\n";
            var order = new xorders { uid = Guid.NewGuid(), timestamp = DateTime.Now,
                blob = new xwmOrder { BlobType = kvKey.stringBlob, StringBlob = hl7 }.Serialize() };

            var od = new OrderData();
            od.CreateOrder(order);

            Assert.Equal("MRN7", od.mrn);
            Assert.Equal("S100", od.sampleId);
            Assert.Equal("BMP", Assert.Single(od.orderList).ts_code);
        }
    }
}
