/*
 * Tests the DormeZa application's Bluetooth parsing, its command bytes and its record export. Raw
 * bytes are queued into a CommParser and pulled back out through the Parse helper. Each payload is
 * then walked with DataUtils, with offsets counted by hand. Commands from CMDBT and CMD are
 * compared byte for byte with hex strings. A two-row table of readings is written to xlsx, csv and
 * txt and read back. Each test builds its own parser, utilities or files, so nothing carries over
 * between tests.
 */
extern alias DormeZaApp;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DormeZaApp::DormeZa;
using NPOI.XSSF.UserModel;
using Xunit;

namespace IRMeter.Tests
{
    public class DormeZaTests
    {
        /// <summary>
        /// Expected bytes go through the application's own HexToBytes, the same conversion applied
        /// to the CMDBT command strings they are compared with.
        /// </summary>
        private static byte[] Hex(string text) => ComManager.HexToBytes(text);

        /// <summary>
        /// Gathers ParseData's ref outputs into one RxDataIn. Null means ParseData returned false,
        /// which the tests take to mean that no complete packet is queued yet.
        /// </summary>
        private static RxDataIn Parse(CommParser parser)
        {
            byte type = 0, length = 0;
            ushort cmdOpcode = 0, eventOpcode = 0;
            byte[] data = null;
            if (!parser.ParseData(ref type, ref cmdOpcode, ref eventOpcode, ref length, ref data))
                return null;
            return new RxDataIn { type = type, cmdOpcode = cmdOpcode, eventOpcode = eventOpcode, length = length, data = data };
        }

        [Fact]
        public void DeviceInfoAndLinkEstablishedComeOutAsDisplayRxCmdReadsThem()
        {
            var parser = new CommParser();
            string name = "Meter-1";
            // Nine header bytes plus the seven ASCII bytes of "Meter-1" make adv 16 bytes long;
            // its length goes in as a single byte just ahead of it.
            byte[] adv = Hex("02 01 06 03 03 F0 FF 08 09").Concat(Encoding.ASCII.GetBytes(name)).ToArray();
            byte[] info = Hex("0D 06 00 00 01 FF EE DD CC BB AA C5").Concat(new[] { (byte)adv.Length }).Concat(adv).ToArray();
            // The last prefix byte is the count of info bytes that follow. The test expects the
            // leading 0x00 not to stop the first Parse from returning the device-info event.
            parser.EnQueueData(new byte[] { 0x00, 0x04, 0xFF, (byte)info.Length }.Concat(info).ToArray());
            parser.EnQueueData(Hex("04 FF 13 05 06 00 01 FF EE DD CC BB AA 00 00 06 00 00 00 C8 00 00"));

            var rx = Parse(parser);
            Assert.Equal((byte)BLETypes.HCI_EVENT_PACKET, rx.type);
            Assert.Equal((ushort)HCI_GATTMessages.HCI_GATT_EVENT, rx.cmdOpcode);
            Assert.Equal((ushort)GAPMessageNotificationType.GAP_DEVICE_INFO_EVENT, rx.eventOpcode);
            var utils = new DataUtils();
            int index = 0;
            bool err = false;
            Assert.Equal(0, utils.Unload8Bits(rx.data, ref index, ref err));     // status
            Assert.Equal(0, utils.Unload8Bits(rx.data, ref index, ref err));     // event type
            Assert.Equal(1, utils.Unload8Bits(rx.data, ref index, ref err));     // address type
            // After three single-byte reads the index is 3; skipping 7 more puts advLength at
            // index 10.
            index += 6 + 1;                                                     // address, rssi
            int advLength = utils.Unload8Bits(rx.data, ref index, ref err);
            // The name starts 9 bytes into adv and runs 16 - 9 = 7 bytes.
            Assert.Equal(name, Encoding.ASCII.GetString(rx.data, index + 9, advLength - 9));
            Assert.False(err);

            rx = Parse(parser);
            Assert.Equal((ushort)GAPMessageNotificationType.GAP_LINK_ESTABLISHED_EVENT, rx.eventOpcode);
            Assert.Equal(0x13, rx.length);
            // rx.data starts at the status byte, so 1 + 1 + 6 = 8. The next two words, 00 00 and
            // 06 00, read low byte first as 0 and 6.
            index = 8;                                                          // status, address type, address
            Assert.Equal(0, utils.Unload16Bits(rx.data, ref index, ref err));    // connection handle
            Assert.Equal(6, utils.Unload16Bits(rx.data, ref index, ref err));    // interval
            // Both queued packets have been consumed, so a third Parse finds nothing.
            Assert.Null(Parse(parser));
        }

        [Fact]
        public void NotificationSplitOverTwoReadsIsParsedOnceComplete()
        {
            var parser = new CommParser();
            byte[] frame = Hex("D5 C3 00 0B 01 00 01 00 41 BC 00 00 01 00 05 0D");
            // The length byte is 8 + 16 = 24. That covers 2 opcode bytes, 3 bytes of status and
            // handle, 1 PDU length byte, the 2-byte attribute handle and the 16-byte frame, so the
            // packet is 27 bytes in all.
            byte[] packet = Hex("04 FF").Concat(new[] { (byte)(8 + frame.Length) }).Concat(Hex("1B 05 00 00 00")).Concat(new[] { (byte)(frame.Length + 2) })
                .Concat(Hex("14 00")).Concat(frame).ToArray();
            // Only 10 of the 27 bytes are queued, so no packet is complete. These bytes must stay
            // queued, because after the rest arrives the whole notification comes out.
            parser.EnQueueData(packet.Take(10).ToArray());
            Assert.Null(Parse(parser));
            parser.EnQueueData(packet.Skip(10).ToArray());

            var rx = Parse(parser);
            Assert.Equal((ushort)ATTMessageNotificationType.ATT_HANDLE_VALUE_NOTI_EVENT, rx.eventOpcode);
            int index = 6;                       // status, connection handle, pdu length, attribute handle
            // With rx.length 24 this gives l = 24 - 3 - 6 = 15, so Take(l + 1) yields exactly the
            // 16 frame bytes.
            int l = rx.length - 3 - index;       // as DisplayRxCmd computes the value length
            Assert.Equal(frame, rx.data.Skip(index).Take(l + 1).ToArray());
            // The complete packet was removed from the queue, leaving nothing behind.
            Assert.Equal(0, parser.GetDataSize());
            // With false, the four bytes at offset 8 (41 BC 00 00) are read most significant
            // first. 0x41BC0000 as an IEEE single is 23.5.
            Assert.Equal(23.5f, Common.GetFloat(frame, 8, false));
        }

        [Fact]
        public void DataUtilsFlagsAReadPastTheData()
        {
            var utils = new DataUtils();
            byte[] data = { 0x34, 0x12, 0x56 };
            int index = 0;
            bool err = false;
            // 34 12 read low byte first gives 0x1234 and moves the index to 2. Only one byte is
            // left, so the next 16-bit read sets err.
            Assert.Equal(0x1234, utils.Unload16Bits(data, ref index, ref err));
            Assert.False(err);
            utils.Unload16Bits(data, ref index, ref err);
            Assert.True(err);
        }

        [Fact]
        public void CommandsCarryTheExactBytes()
        {
            // Every command here has a fourth byte that counts the bytes after the first four. For
            // BTInit that is 42 - 4 = 38.
            Assert.Equal(42, Hex(CMDBT.BTInit).Length);
            Assert.Equal(38, Hex(CMDBT.BTInit)[3]);
            var slave = new LinkSlave { addrBDA = "AA:BB:CC:DD:EE:FF", addrType = GAP_AddrType.Static };
            // The address "AA:BB:CC:DD:EE:FF" goes out reversed as FF EE DD CC BB AA. 0x0102 below
            // becomes 02 01 and 0xFFFE becomes FE FF, both low byte first.
            Assert.Equal(Hex("01 09 FE 09 00 00 01 FF EE DD CC BB AA"), Hex(CMDBT.BTEstablish(slave)));
            Assert.Equal(Hex("01 92 FD 06 02 01 15 00 01 00"), Hex(CMDBT.BTWriteChar(0x0102)));
            Assert.Equal(Hex("01 0A FE 03 FE FF 13"), Hex(CMDBT.BTTerminateLink(0xFFFE)));
            Assert.Equal(Hex("01 92 FD 09 00 00 14 00 D5 90 00 00 0D"), Hex(CMD.GetMeterCMD(0x90)));
        }

        [Fact]
        public void RecordedTableWritesAndReadsBackInEveryFormat()
        {
            var rows = new List<ListData>
            {
                new ListData { No = "1", MainValue = "12.50", MainUnit = "V", SubValue = "50.0", SubUnit = "Hz", Time = "2026/12/18 10:00:00" },
                new ListData { No = "2", MainValue = "OL", MainUnit = "V", Time = "2026/12/18 10:00:01" },
            };
            var table = new ModelHandler<ListData>().FillDataTable(rows);
            // The columns come out in this fixed order. SubValue2 and SubUnit2 are present even
            // though no row sets them.
            Assert.Equal(new[] { "No", "MainValue", "MainUnit", "SubValue", "SubUnit", "SubValue2", "SubUnit2", "Time" },
                table.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName).ToArray());

            // Each TempPath call adds a new GUID, so the three outputs never collide with earlier
            // runs.
            string xlsx = IRFileBuilder.TempPath("record.xlsx"), csv = IRFileBuilder.TempPath("record.csv"), txt = IRFileBuilder.TempPath("record.txt");
            NPOIHelper.ExportDTtoExcel(table, null, xlsx);
            CsvHelper.dt2csv(table, csv);
            TxtHelper.dt2txt(table, txt);
            using (var stream = File.OpenRead(xlsx))
            {
                var sheet = new XSSFWorkbook(stream).GetSheetAt(0);
                // Excel row 0 holds the column names, so the records sit in rows 1 and 2.
                Assert.Equal("MainValue", sheet.GetRow(0).GetCell(1).StringCellValue);
                Assert.Equal("Hz", sheet.GetRow(1).GetCell(4).StringCellValue);
                Assert.Equal("OL", sheet.GetRow(2).GetCell(1).StringCellValue);
            }
            // Index 1 is the first record after the header line. Unset properties come out as
            // empty fields, hence ",,," before Time.
            Assert.Equal("1,12.50,V,50.0,Hz,,,2026/12/18 10:00:00", File.ReadAllLines(csv)[1]);
            // Index 2 is the second record, tab-separated. Its five unset fields leave six tabs
            // between "V" and the time.
            Assert.Equal("2\tOL\tV\t\t\t\t\t2026/12/18 10:00:01", File.ReadAllLines(txt)[2]);

            // Cast to Cut_ListData, the rows keep only four columns, and the "OL" overload text
            // survives as a string.
            var oneReading = new ModelHandler<Cut_ListData>().FillDataTable(rows.Select(r => (Cut_ListData)r).ToList());
            Assert.Equal(4, oneReading.Columns.Count);
            Assert.Equal("OL", oneReading.Rows[1]["MainValue"]);
        }
    }
}
