/*
 * Buffers received bytes in a queue and decodes them into frames with a state machine that
 * advances at most one step per ParseData call, so callers poll it repeatedly. EnQueueData,
 * DeQueueData, GetDataSize and ParseData share one mutex around the queue. Frames 0xE0 to 0xE3
 * cache four IR structures and set flags. An 0xF0 image, or an 0xF3 image expanded from 40x40 to
 * 80x80, is saved through BLEIR only once all four flags are set, and its path goes to the irImage
 * callback. Progress goes to irImageProgress, and two dispatcher timers abort image transfers that
 * run too long.
 */
using DormeZa;
using TorreVex;
using System.Collections.Generic;
using System;
using System.Windows;
using System.Windows.Threading;
using System.Threading;
using System.Diagnostics;
using IRImageView;

namespace DormeZa{
    public class MeterParse
    {
        #region
        /// <summary>
        /// 帧format：
        /// Start(1B) CMD(1B) Length(2B) Data(N) End(1B)
        /// 其中：Start = 0xD5，End = 0x0D.
        /// </summary>
        public Queue<byte> _dataBuffer = new Queue<byte>();
        //互斥操作
        private Mutex bufferMutex = new Mutex();

        /// <summary>
        /// Position inside the frame being decoded. After packet_count, the state names which
        /// payload handler collects the data bytes and the end byte for the current command.
        /// </summary>
        public enum ParserStateEnum
        {
            packet_Start = 0,
            packet_Length = 1,
            packet_count = 2,
            packet_data = 3,
            packet_ImageData = 4,
            packet_CompressImageData = 5,
            packet_IrRealtimeInfoBase = 6,
            packet_IrBaseInfo_t = 7,
            packet_Low_Biaoding_t = 8,
            packet_High_Biaoding_t = 9
        }

        /// <summary>
        /// Kept between ParseData calls so a frame can be assembled over many calls as bytes
        /// arrive. It is reset to packet_Start after each frame, on an unknown command, and by
        /// either timer.
        /// </summary>
        private ParserStateEnum ParserState = ParserStateEnum.packet_Start;

        /// <summary>
        /// Started on the first ParseData step of an uncompressed image frame and stopped when its
        /// end byte is read. It is not restarted per chunk, so the whole transfer must finish
        /// within the 25-second interval set in the constructor.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer dispatcherTimer = new System.Windows.Threading.DispatcherTimer();

        /// <summary>
        /// Same role for compressed images: started on the first 0xF3 payload step and stopped at
        /// its end byte, with a 10-second limit on the whole transfer.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer compressTimer = new System.Windows.Threading.DispatcherTimer();

        /// <summary>
        /// Only wires the handlers and intervals; neither timer runs until ParseData enters an
        /// image state. DispatcherTimer ticks run on the dispatcher of the thread that creates this
        /// object.
        /// </summary>
        public MeterParse()
        {
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Interval = new TimeSpan(0, 0, 25);

            compressTimer.Tick += new EventHandler(compressTimer_Tick);
            compressTimer.Interval = new TimeSpan(0, 0, 10);
        }

        //压缩红外图定时器
        void compressTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first keeps the tick from repeating. Resetting the state and clearing the
            // queue discard the partial image, so the next 0xD5 starts a fresh frame.
            compressTimer.Stop();
            ParserState = ParserStateEnum.packet_Start;
            _dataBuffer.Clear();
            if (irImageProgress != null)
            {
                irImageProgress("close");
            }
            MessageBox.Show("Image Receive TimeOut!");
        }
        //图片接收定时器
        void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Same abort as the compressed-image timer: drop the partial image, return to scanning
            // for 0xD5, and tell the progress callback to close.
            dispatcherTimer.Stop();
            ParserState = ParserStateEnum.packet_Start;
            _dataBuffer.Clear();
            if (irImageProgress != null)
            {
                irImageProgress("close");
            }
            MessageBox.Show("Image Receive TimeOut!");
        }

        /// <summary>
        /// Cached structures filled by the 0xE3, 0xE0, 0xE2 and 0xE1 frames. They keep their last
        /// decoded values and are turned back into byte arrays each time an image is saved.
        /// </summary>
        private IRDataStruct.IrRealtimeInfoBase irRealtimeInfoBase = new IRDataStruct.IrRealtimeInfoBase();
        private IRDataStruct.IrBaseInfo_t irBaseInfo = new IRDataStruct.IrBaseInfo_t();
        private IRDataStruct.High_Biaoding_t irHigh_Biaoding_t = new IRDataStruct.High_Biaoding_t();
        private IRDataStruct.Low_Biaoding_t irLow_Biaoding_t = new IRDataStruct.Low_Biaoding_t();
        /// <summary>
        /// Fixed bytes passed, with their length, as the last buffer argument of each saveIRFile
        /// call in ParseData.
        /// </summary>
        private byte[] multiMeter = new byte[] { 0x09, 0x01, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00, 0x03, 0x01, 0x08 };

        #endregion

        /// <summary>
        /// Receives the command byte of every frame and the decoded fields of 0xC3 frames. Its Data
        /// list is only appended to here, so earlier records remain until some other code clears
        /// it.
        /// </summary>
        public MeterData meterData = new MeterData();

        /// <summary>
        /// Payload length from the current frame's header, read big-endian. The payload and the end
        /// byte that follows are counted from it.
        /// </summary>
        public int dataLen = 0;
        /// <summary>
        /// Number of image payload bytes copied into ImageData so far. Zero marks the first payload
        /// step of an image frame.
        /// </summary>
        public int count = 0;

        /// <summary>
        /// Set true after a 0xC3 frame with a correct end byte, and set false when image and IR
        /// info frames finish. Other paths leave it unchanged.
        /// </summary>
        public Boolean IsMeterData = false;

        /// <summary>
        /// Each flag becomes true once its IR info frame (0xE0, 0xE2, 0xE1, 0xE3) parses with a
        /// correct end byte. An image is saved only when all four are set, and nothing here clears
        /// them, so later images reuse the cached values.
        /// </summary>
        public Boolean irBaseFlag = false;
        public Boolean irHighFlag = false;
        public Boolean irLowFlag = false;
        public Boolean irRealFlag = false;

        /// <summary>
        /// Allocated with exactly dataLen bytes when an 0xF0 or 0xF3 header is read, replacing any
        /// earlier buffer.
        /// </summary>
        public byte[] ImageData = null;

        #region 图片接收委托
        /// <summary>
        /// Receives "show" when an image frame starts, percentages such as "25.00" while bytes
        /// arrive, "100" at the end, and "close" on completion, failure or timeout.
        /// </summary>
        public delegate void IrImageProgress(String value);
        public IrImageProgress irImageProgress;
        //图片处理
        public delegate void IrImage(String value);
        /// <summary>
        /// Invoked with the saved file's path after saveIRFile returns 1 and the file has been
        /// reopened and saved through IRPictureBoxLibrary.
        /// </summary>
        public IrImage irImage;

        #endregion
        /// <summary>
        /// DeQueueData
        /// </summary>
        /// <param name="length"></param>
        public void DeQueueData(int length)
        {
            // Drops up to length bytes from the front. A length at or above the count empties the
            // queue. A negative length removes nothing, because the uint counter and int bound
            // compare as long.
            bufferMutex.WaitOne();
            if (length >= _dataBuffer.Count)
            {
                _dataBuffer.Clear();
            }
            else
            {
                for (uint i = 0; i < length; i++)
                {
                    _dataBuffer.Dequeue();
                }
            }
            bufferMutex.ReleaseMutex();
        }

        /// <summary>
        /// EnQueueData
        /// </summary>
        /// <param name="data"></param>
        public void EnQueueData(byte[] data)
        {
            // Appends the whole block in order under the mutex, so a ParseData step on another
            // thread sees either none or all of it.
            bufferMutex.WaitOne();
            foreach (var d in data)
            {
                _dataBuffer.Enqueue(d);
            }
            bufferMutex.ReleaseMutex();
        }

        /// <summary>
        /// 获取队列数据
        /// </summary>
        /// <returns></returns>
        public int GetDataSize()
        {
            // Snapshot of the queue length; it may change as soon as the mutex is released.
            int len = 0;
            bufferMutex.WaitOne();
            len = _dataBuffer.Count;
            bufferMutex.ReleaseMutex();
            return len;
        }

        /// <summary>
        /// Runs at most one state-machine step per call while holding the mutex, so it has to be
        /// called repeatedly until a frame completes. It returns true only on the call that
        /// finishes a 0xC3 reading, a saved image or an IR info frame. Header steps and failures
        /// return false.
        /// </summary>
        public bool ParseData()
        {
            bool re = false;

            this.bufferMutex.WaitOne();

            // With an empty queue nothing happens, so even the packet_count step, which consumes
            // no bytes, waits for at least one queued byte.
            if (_dataBuffer.Count != 0)
            {
                switch (ParserState)
                {
                    case ParserStateEnum.packet_Start:
                        // Bytes ahead of a 0xD5 start marker are discarded one per call. The start
                        // and command bytes are taken together only once both are queued, so a
                        // lone 0xD5 stays at the front until the command byte arrives.
                        if (_dataBuffer.Peek() != 0xD5)
                        {
                            _dataBuffer.Dequeue();
                        }
                        else
                        {
                            if (_dataBuffer.Count >= 2)
                            {
                                _dataBuffer.Dequeue();
                                meterData.Cmd = _dataBuffer.Dequeue();
                                ParserState = ParserStateEnum.packet_Length;
                            }
                        }
                        break;
                    case ParserStateEnum.packet_Length:
                        if (_dataBuffer.Count >= 2)
                        {
                            byte a = _dataBuffer.Dequeue();
                            byte b = _dataBuffer.Dequeue();
                            // The length is big-endian: bytes 0x01, 0x2C give 256 + 44 = 300
                            // payload bytes.
                            dataLen = ((a & 0xff) << 8) | (b);
                            ParserState = ParserStateEnum.packet_count;
                        }
                        break;
                    case ParserStateEnum.packet_count:
                        // Picks the payload state from the command byte without consuming
                        // anything. For an unknown command the state returns to packet_Start, and
                        // the payload and end bytes are then scanned like any other bytes until
                        // the next 0xD5.
                        switch (meterData.Cmd)
                        {
                            case 0xC3://表格数据-M数据
                                ParserState = ParserStateEnum.packet_data;
                                break;
                            case 0xF0://图片数据
                                // An image frame gets a fresh buffer of exactly dataLen bytes, and
                                // the copy position restarts at zero.
                                ImageData = new byte[dataLen];
                                ParserState = ParserStateEnum.packet_ImageData;
                                count = 0;
                                break;
                            case 0xF3://压缩图片数据
                                ImageData = new byte[dataLen];
                                ParserState = ParserStateEnum.packet_CompressImageData;
                                count = 0;
                                break;
                            case 0xE0://IR_BaseInfo_t
                                ParserState = ParserStateEnum.packet_IrBaseInfo_t;
                                break;
                            case 0xE1://Low_Biaoding_t
                                ParserState = ParserStateEnum.packet_Low_Biaoding_t;
                                break;
                            case 0xE2://High_Biaoding_t
                                ParserState = ParserStateEnum.packet_High_Biaoding_t;
                                break;
                            case 0xE3://IrRealtimeInfoBase
                                ParserState = ParserStateEnum.packet_IrRealtimeInfoBase;
                                break;
                            default:
                                ParserState = ParserStateEnum.packet_Start;
                                break;
                        }
                        break;
                    case ParserStateEnum.packet_data:
                        // Waits until the whole payload plus at least one more byte, the end
                        // marker, is queued. The strict greater-than is what guarantees the later
                        // Dequeue of the end byte has something to read. The test also requires a
                        // nonzero length.
                        if (dataLen != 0 && _dataBuffer.Count > (dataLen))
                        {
                            byte[] temp = new byte[dataLen];
                            for (int i = 0; i < dataLen; i++)
                            {
                                temp[i] = _dataBuffer.Dequeue();
                            }
                            byte tempa = meterData.Cmd;
                            switch (tempa)
                            {
                                case 0xC3:
                                    // Payload layout: byte 0 is Gear, byte 2 is DataCount, byte 3
                                    // is GlobalFlag, and 7-byte records start at byte 4. Byte 1 is
                                    // not read.
                                    if (temp.Length >= 4)
                                    {
                                        meterData.Gear = temp[0];
                                        meterData.DataCount = temp[2];
                                        meterData.GlobalFlag = temp[3];
                                        // Stops after DataCount records or when a record would run
                                        // past the payload. For example, dataLen 18 with DataCount
                                        // 2 gives records at 4 and 11 (11 + 7 = 18 fits); with
                                        // dataLen 15 only the first record fits.
                                        for (int i = 4; i < 4 + meterData.DataCount * 7 && i + 7 <= temp.Length; i += 7)
                                        {
                                            DetailData data = new DetailData();

                                            // Each record is a 4-byte value converted by
                                            // Common.GetFloat, followed by the DecType, ShowFlag
                                            // and Unit bytes.
                                            data.Value = Common.GetFloat(temp, i, false);
                                            data.DecType = temp[i + 4];
                                            data.ShowFlag = temp[i + 5];
                                            data.Unit = temp[i + 6];
                                            meterData.Data.Add(data);
                                        }
                                    }
                                    // The end byte is checked after decoding, so a bad end marker
                                    // still leaves the new records in meterData.Data. Only the
                                    // return value and IsMeterData reflect the failure.
                                    if (_dataBuffer.Dequeue() != 0x0D)
                                    {
                                        re = false;
                                        ParserState = ParserStateEnum.packet_Start;
                                    }
                                    else
                                    {
                                        re = true;
                                        IsMeterData = true;
                                        ParserState = ParserStateEnum.packet_Start;
                                    }
                                    break;
                                default:
                                    re = false;
                                    ParserState = ParserStateEnum.packet_Start;
                                    break;
                            }
                        }
                        break;
                    case ParserStateEnum.packet_ImageData:
                        // The timer is started once per image and not reset, so its limit covers
                        // the whole transfer rather than the gap between chunks.
                        if (!dispatcherTimer.IsEnabled)
                        {
                            dispatcherTimer.Start();
                        }
                        if (count == 0)
                        {
                            if (irImageProgress != null)
                            {
                                irImageProgress("show");
                            }
                        }
                        // Copies every queued byte up to the remaining payload size in one step.
                        // Bytes beyond the payload, such as the end marker or the next frame, stay
                        // queued.
                        if (count < dataLen)
                        {
                            int tempcount = _dataBuffer.Count;
                            for (int i = 0; i < tempcount; i++)
                            {
                                if (count < dataLen)
                                {
                                    ImageData[count] = _dataBuffer.Dequeue();
                                    count++;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            if (irImageProgress != null)
                            {
                                // The percentage has two decimals: 1500 of 6000 bytes gives
                                // "25.00".
                                String numshow = ((count * 100f) / dataLen).ToString("f2");
                                irImageProgress(numshow);
                            }
                        }
                        else
                        {
                            // Completion needs one more call after the last payload byte is
                            // copied, with at least one byte queued, because the copying step
                            // never reads the end marker.
                            if (irImageProgress != null)
                            {
                                irImageProgress("100");
                            }
                            dispatcherTimer.Stop();
                            // On a wrong end byte the image is dropped; the close signal and
                            // message appear only when a progress callback is set.
                            if (_dataBuffer.Dequeue() != 0x0D)
                            {
                                if (irImageProgress != null)
                                {
                                    irImageProgress("close");
                                    MessageBox.Show("Image Receive fail!");
                                }
                            }   
                            else
                            {
                                Boolean[] err = new Boolean[]{irBaseFlag,irHighFlag,irLowFlag,irRealFlag};

                                // The cached IR structures are converted back to byte arrays by
                                // Common.StructureToByteArray. The base info and the two Biaoding
                                // arrays go to initInfo, and the realtime bytes go to saveIRFile.
                                byte[] binfo = Common.StructureToByteArray(irBaseInfo);
                                byte[] high_Biaoding_t = Common.StructureToByteArray(irHigh_Biaoding_t);
                                byte[] low_Biaoding_t = Common.StructureToByteArray(irLow_Biaoding_t);
                                byte[] irRealtimeInfob = Common.StructureToByteArray(irRealtimeInfoBase);

                                err = new Boolean[]{irBaseFlag,irHighFlag,irLowFlag,irRealFlag};
                                // All four IR info frames must have arrived, in any order, before
                                // an image can be saved. Otherwise the image is discarded with an
                                // error message.
                                if (irBaseFlag && irHighFlag && irLowFlag && irRealFlag)
                                {
                                    // initInfo receives the base info and both Biaoding arrays
                                    // with their lengths, and it runs before saveIRFile in both
                                    // image paths.
                                    BLEIR.initInfo(binfo, high_Biaoding_t, high_Biaoding_t.Length, low_Biaoding_t, low_Biaoding_t.Length);

                                    xmlConfig config = new xmlConfig();
                                    String path = config.ReadConfig("ImageSavePath");
                                    // The name has one-second resolution from yyMMddHHmmss, so two
                                    // images saved in the same second get the same path.
                                    String fileName = String.Format("{0}\\{1}.jpg", path, DateTime.Now.ToString("yyMMddHHmmss"));

                                    //计算出图片温度
                                    int state = BLEIR.saveIRFile(fileName, irRealtimeInfob, ImageData, ImageData.Length, null, 0, multiMeter, multiMeter.Length);
                                    // Only a return value of 1 counts as success. Any other value
                                    // closes the progress view and reports failure.
                                    if (state == 1)
                                    {
                                        if (irImageProgress != null)
                                        {
                                            irImageProgress("close");
                                        }
                                        re = true;
                                        Debug.WriteLine("图片保存成功！");
                                        //图片加载
                                        IRPictureBoxLibrary irPictureBox = new IRPictureBoxLibrary();
                                        irPictureBox.Width=600;
                                        irPictureBox.Height=600;
                                        irPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
                                        irPictureBox.OpenImage(fileName);
                                        irPictureBox.SaveImage();
                                        irPictureBox.CloseImage();
                                        irPictureBox.Dispose();
                                        if (irImage != null)
                                        {
                                            irImage(fileName);
                                        }
                                    }
                                    else
                                    {
                                        if (irImageProgress != null)
                                        {
                                            irImageProgress("close");
                                            MessageBox.Show("Image Receive fail!");
                                        }
                                    }
                                }
                                else
                                {
                                    irImageProgress?.Invoke("close");
                                    MessageBox.Show("IR BaseInfo Error!Please Please try again.");
                                }
                            }
                            // Whatever the outcome, the frame ends here: the state returns to
                            // packet_Start and IsMeterData is cleared.
                            IsMeterData = false;
                            ParserState = ParserStateEnum.packet_Start;
                        }
                        break;
                    case ParserStateEnum.packet_CompressImageData:
                        // Same flow as the 0xF0 image, but guarded by the 10-second timer, and the
                        // payload is decompressed before saving.
                        if (!compressTimer.IsEnabled)
                        {
                            compressTimer.Start();
                        }
                        if (count == 0)
                        {
                            if (irImageProgress != null)
                            {
                                irImageProgress("show");
                            }
                        }
                        if (count < dataLen)
                        {
                            int tempcount = _dataBuffer.Count;
                            for (int i = 0; i < tempcount; i++)
                            {
                                if (count < dataLen)
                                {
                                    ImageData[count] = _dataBuffer.Dequeue();
                                    count++;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            if (irImageProgress != null)
                            {
                                String numshow = ((count * 100f) / dataLen).ToString("f2");
                                irImageProgress(numshow);
                            }
                        }
                        else
                        {
                            if (irImageProgress != null)
                            {
                                irImageProgress("100");
                            }
                            compressTimer.Stop();
                            if (_dataBuffer.Dequeue() != 0x0D)
                            {
                                if (irImageProgress != null)
                                {
                                    irImageProgress("close");
                                    MessageBox.Show("Image Receive fail!");
                                }
                            }
                            else
                            {

                                Boolean[] err = new Boolean[] { irBaseFlag, irHighFlag, irLowFlag, irRealFlag };

                                byte[] binfo = Common.StructureToByteArray(irBaseInfo);
                                byte[] high_Biaoding_t = Common.StructureToByteArray(irHigh_Biaoding_t);
                                byte[] low_Biaoding_t = Common.StructureToByteArray(irLow_Biaoding_t);
                                byte[] irRealtimeInfob = Common.StructureToByteArray(irRealtimeInfoBase);

                                err = new Boolean[] { irBaseFlag, irHighFlag, irLowFlag, irRealFlag };
                                if (irBaseFlag && irHighFlag && irLowFlag && irRealFlag)
                                {
                                    //进行压缩红外图解压缩
                                    ushort[] data1 = null;
                                    // Decompression turns big-endian byte pairs into ushorts,
                                    // expands the 40x40 samples to 80x80 with recovery, and
                                    // converts the result back to big-endian bytes. A 3200-byte
                                    // payload gives 1600 samples; the output is always 12800
                                    // bytes.
                                    ToUshort(ImageData, ref data1);

                                    ushort[] data2 = null;
                                    recovery(data1, ref data2);

                                    byte[] data3 = null;
                                    ToByte(data2, ref data3);

                                    //进行红外图片计算
                                    BLEIR.initInfo(binfo, high_Biaoding_t, high_Biaoding_t.Length, low_Biaoding_t, low_Biaoding_t.Length);

                                    xmlConfig config = new xmlConfig();
                                    String path = config.ReadConfig("ImageSavePath");
                                    String fileName = String.Format("{0}\\{1}.jpg", path, DateTime.Now.ToString("yyMMddHHmmss"));

                                    int state = BLEIR.saveIRFile(fileName, irRealtimeInfob, data3, data3.Length, null, 0, multiMeter, multiMeter.Length);
                                    if (state == 1)
                                    {
                                        if (irImageProgress != null)
                                        {
                                            irImageProgress("close");
                                        }
                                        re = true;
                                        //图片加载
                                        IRPictureBoxLibrary irPictureBox = new IRPictureBoxLibrary();
                                        irPictureBox.Width = 600;
                                        irPictureBox.Height = 600;
                                        irPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
                                        irPictureBox.OpenImage(fileName);
                                        irPictureBox.SaveImage();
                                        irPictureBox.CloseImage();
                                        irPictureBox.Dispose();
                                        if (irImage != null)
                                        {
                                            irImage(fileName);
                                        }
                                    }
                                    else
                                    {
                                        if (irImageProgress != null)
                                        {
                                            irImageProgress("close");
                                            MessageBox.Show("Image Receive fail!");
                                        }
                                    }
                                }
                                else
                                {
                                    irImageProgress?.Invoke("close");
                                    MessageBox.Show("IR BaseInfo Error!Please try again.");
                                }
                            }
                            IsMeterData = false;
                            ParserState = ParserStateEnum.packet_Start;
                        }
                        break;
                    case ParserStateEnum.packet_IrBaseInfo_t:
                        // The IR info frames share one pattern. Each waits for the payload plus
                        // the end byte, copies dataLen bytes, and converts them with
                        // Common.ByteArrayToStructure into a boxed struct. The result is accepted
                        // only if it is non-null and the end byte is 0x0D.
                        int tempregcount = dataLen;
                        if (_dataBuffer.Count > (tempregcount))
                        {
                            byte[] temp = new byte[tempregcount];
                            for (uint i = 0; i < temp.Length; i++)
                            {
                                temp[i] = _dataBuffer.Dequeue();
                            }
                            object ob = new IRDataStruct.IrBaseInfo_t();
                            Common.ByteArrayToStructure(temp, ref ob);
                            // Because of short-circuit evaluation, a null result leaves the end
                            // byte queued; the packet_Start step later discards it as a non-0xD5
                            // byte.
                            if (ob != null && _dataBuffer.Dequeue() == 0x0D)
                            {
                                Debug.WriteLine("------------------接收红外基本信息表 成功！---------------------------");
                                // On success the cached struct and its flag are replaced. On
                                // failure the earlier cached value and flag are kept.
                                irBaseInfo = (IRDataStruct.IrBaseInfo_t)ob;
                                re = true;
                                irBaseFlag = true;
                                IsMeterData = false;
                                ParserState = ParserStateEnum.packet_Start;
                            }
                            else
                            {
                                ParserState = ParserStateEnum.packet_Start;
                            }
                        }
                        break;
                    case ParserStateEnum.packet_High_Biaoding_t:
                        int tempcount0 = dataLen;
                        if (_dataBuffer.Count > (tempcount0))
                        {
                            byte[] temp = new byte[tempcount0];
                            for (uint i = 0; i < temp.Length; i++)
                            {
                                temp[i] = _dataBuffer.Dequeue();
                            }
                            object ob = new IRDataStruct.High_Biaoding_t();
                            Common.ByteArrayToStructure(temp, ref ob);
                            if (ob != null && _dataBuffer.Dequeue() == 0x0D)
                            {
                                // Stores the high Biaoding structure that every later image save
                                // serializes and passes to initInfo.
                                irHigh_Biaoding_t = (IRDataStruct.High_Biaoding_t)ob;
                                re = true;
                                IsMeterData = false;
                                irHighFlag = true;
                                Debug.WriteLine("-------------接收高标定数据成功！-------------------------------");
                                ParserState = ParserStateEnum.packet_Start;
                            }
                            else
                            {
                                ParserState = ParserStateEnum.packet_Start;
                            }
                        }
                        break;
                    case ParserStateEnum.packet_Low_Biaoding_t:
                        int tempcount1 = dataLen;
                        if (_dataBuffer.Count > (tempcount1))
                        {
                            byte[] temp = new byte[tempcount1];
                            for (uint i = 0; i < temp.Length; i++)
                            {
                                temp[i] = _dataBuffer.Dequeue();
                            }
                            object ob = new IRDataStruct.Low_Biaoding_t();
                            Common.ByteArrayToStructure(temp, ref ob);
                            if (ob != null && _dataBuffer.Dequeue() == 0x0D)
                            {
                                // Stores the low Biaoding structure that every later image save
                                // serializes and passes to initInfo.
                                irLow_Biaoding_t = (IRDataStruct.Low_Biaoding_t)ob;
                                re = true;
                                irLowFlag = true;
                                IsMeterData = false;
                                Debug.WriteLine("-------------接收低标定数据成功！-------------------------------");
                                ParserState = ParserStateEnum.packet_Start;
                            }
                            else
                            {
                                ParserState = ParserStateEnum.packet_Start;
                            }
                        }
                        break;
                    case ParserStateEnum.packet_IrRealtimeInfoBase:
                        int tempcount2 = dataLen;
                        if (_dataBuffer.Count > (tempcount2))
                        {
                            byte[] temp = new byte[tempcount2];
                            for (uint i = 0; i < temp.Length; i++)
                            {
                                temp[i] = _dataBuffer.Dequeue();
                            }
                            object ob = new IRDataStruct.IrRealtimeInfoBase();
                            Common.ByteArrayToStructure(temp, ref ob);
                            if (ob != null && _dataBuffer.Dequeue() == 0x0D)
                            {
                                // These bytes are the ones later passed to saveIRFile right after
                                // the file name.
                                irRealtimeInfoBase = (IRDataStruct.IrRealtimeInfoBase)ob;
                                re = true;
                                irRealFlag = true;
                                IsMeterData = false;
                                Debug.WriteLine("------------------接收红外算温数据 成功！---------------------------");
                                ParserState = ParserStateEnum.packet_Start;
                            }
                            else
                            {
                                ParserState = ParserStateEnum.packet_Start;
                            }
                        }
                        break;
                }
            }
            // Each switch branch ends with break and reaches this release, which balances the
            // WaitOne at the top of the method.
            this.bufferMutex.ReleaseMutex();
            return re;
        }

        #region 图片压缩

        //图片压缩 Recovery 还原压缩
        static private void recovery(ushort[] srcData, ref ushort[] dstData)
        {
            // The output is always 6400 samples (80x80). Even destination rows repeat each source
            // pixel twice across, and each odd row then copies the row above. For example,
            // destination row 3, column 5 copies row 2, column 5, which came from source index
            // 1*40 + 2 = 42. Source samples missing from a short input become 0.
            dstData = new ushort[6400];

            //srcImage=40x40 dstImage=80x80
            int srcWidth = 40;
            int srcHeight = 40;
            int dstWidth = 80;
            int dstHeight = 80;

            for (int j = 0; j < dstHeight; j += 2)
            {
                for (int i = 0; i < dstWidth; i++)
                {
                    int srcIndex = (j / 2) * srcWidth + (i / 2);
                    dstData[j * dstWidth + i] = srcIndex < srcData.Length ? srcData[srcIndex] : (ushort)0;
                }
            }

            // Must run after the even-row pass, since it reads the rows that pass has just
            // written.
            for (int j = 1; j < dstHeight; j += 2)
            {
                for (int i = 0; i < dstWidth; i++)
                {
                    dstData[j * dstWidth + i] = dstData[(j - 1) * dstWidth + i];
                }
            }
        }

        //低精度转高精度 ResizeProcess
        static private void ResizeProcess(ushort[] srcData, ref ushort[] dstData)
        {
            // Bicubic resampling of a 40x40 image to 80x80. Each output pixel maps back to source
            // coordinates at half scale, shifted by -0.5, and sums a 4x4 neighbourhood weighted by
            // BiCubicInterpolator.
            dstData = new ushort[6400];

            //srcImage=40x40 dstImage=80x80
            int srcWidth = 40;
            int srcHeight = 40;
            int dstWidth = 80;
            int dstHeight = 80;

            double xScale = (double)srcWidth / dstWidth;
            double yScale = (double)srcHeight / dstHeight;
            ushort[] src = srcData;
            ushort[] dst = dstData;
            int dstPtr = 0;
            int r0 = srcHeight - 1;
            int c0 = srcWidth - 1;
            for (int dstRow = 0; dstRow < dstHeight; dstRow++)
            {
                double srcRow = dstRow * yScale - 0.5;
                // The int cast truncates toward zero, so for dstRow 0 the source row -0.5 gives
                // intRow 0 and fy -0.5, while dstRow 3 gives 1.0, so intRow 1 and fy 0.
                int intRow = (int)srcRow;
                double fy = srcRow - intRow;
                for (int dstCol = 0; dstCol < dstWidth; ++dstCol, ++dstPtr)
                {
                    double srcCol = dstCol * xScale - 0.5;
                    int intCol = (int)srcCol;
                    double fx = srcCol - intCol;
                    double t = 0.0;

                    for (int cc = -1; cc <= 2; ++cc)
                    {
                        double wy = BiCubicInterpolator(fy - cc);
                        int r = intRow + cc;
                        // Neighbours outside the image reuse the edge row or column, so border
                        // pixels still sum sixteen weighted samples.
                        if (r < 0) r = 0;
                        if (r > r0) r = r0;
                        for (int rr = -1; rr <= 2; ++rr)
                        {
                            double w = wy * BiCubicInterpolator(rr - fx);
                            int c = intCol + rr;
                            if (c < 0) c = 0;
                            if (c > c0) c = c0;

                            t += w * src[r * srcWidth + c];

                        }

                    }
                    // The cast drops the fraction. Weights can be negative, so t is not limited to
                    // the range of its neighbours.
                    dst[dstPtr] = (ushort)(t);
                }
            }
        }

        static private double BiCubicInterpolator(double x)
        {
            // Cubic convolution kernel with a = -0.5, evaluated at |x|. It gives 1 at 0, 0.5625 at
            // 0.5, 0 at 1, -0.0625 at 1.5, and 0 from 2 on.
            if (x < 0)
            {
                x = -x;
            }
            double w = 0;
            if (x <= 1)
            {
                w = ((1.5 * x - 2.5) * x * x + 1);
            }
            else if (x < 2)
            {
                w = (((-0.5 * x + 2.5) * x - 4.0) * x + 2.0);
            }
            return w;
        }

        static public void ToUshort(byte[] bytedata, ref ushort[] ushortdata)
        {
            // Reads big-endian pairs: on a little-endian machine, bytes 0x12, 0x34 become 0x1234,
            // because BitConverter reads b in machine order. An odd trailing byte is ignored.
            ushortdata = new ushort[bytedata.Length / 2];

            for (Int32 iIndex = 0; iIndex + 1 < bytedata.Length; iIndex = iIndex + 2)
            {
                byte[] b = new byte[2];
                b[1] = bytedata[iIndex];
                b[0] = bytedata[iIndex + 1];
                ushort k = BitConverter.ToUInt16(b, 0);
                ushortdata[iIndex / 2] = k;
            }
        }

        static public void ToByte(ushort[] ushortdata, ref byte[] bytedata)
        {
            // Inverse of ToUshort: on a little-endian machine, 0x1234 is written as 0x12 then
            // 0x34, giving exactly twice as many bytes as samples.
            bytedata = new byte[ushortdata.Length * 2];
            for (Int32 iIndex = 0; iIndex < ushortdata.Length; iIndex++)
            {
                byte[] b = BitConverter.GetBytes(ushortdata[iIndex]);
                bytedata[iIndex * 2] = b[1];
                bytedata[iIndex * 2 + 1] = b[0];
            }
        }
        #endregion
    }
}
