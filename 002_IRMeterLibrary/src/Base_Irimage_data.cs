/*
 * Loads a whole image file into memory and reads a fixed-layout parameter header. The header's
 * offset is stored as a little-endian 32-bit integer in the file's last four bytes. OpenImage must
 * run first: it fills imagebytes, headdata and the read cursor nowdatanum. The protected helpers
 * then copy sound, visible-light image and custom-data byte ranges out of imagebytes after
 * checking the ranges.
 */
using System;
using System.Text;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace IRMeterLibrary
{
    public class Base_Irimage_data
    {
        protected string  filename;
        protected byte[] imagebytes;
        /// <summary>
        /// Read cursor into imagebytes; after OpenImage it points to the first byte past the header
        /// struct.
        /// </summary>
        protected int nowdatanum;

        protected IR160struct.File_Para_t headdata;
        protected IRObject.ReadType filetype = IRObject.ReadType.Hir;
        protected string filePath;
        public void OpenImage(string path)
        {
            filePath = path;
            // Only a backslash is treated as a separator; with none, LastIndexOf gives -1 and the
            // whole path is kept.
            filename = path.Substring(path.LastIndexOf("\\") + 1);
            FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            imagebytes = new byte[fs.Length];
            fs.Read(imagebytes, 0, imagebytes.Length);
            fs.Close();
            fs.Dispose();            
            int fileLength = imagebytes.Length;
            // Little-endian: a file ending in bytes 10 00 00 00 gives offset 16. A file shorter
            // than four bytes throws IndexOutOfRangeException here.
            int data_num = imagebytes[fileLength - 1] << 24 | imagebytes[fileLength - 2] << 16 | imagebytes[fileLength - 3] << 8 | imagebytes[fileLength - 4];            
            nowdatanum = data_num;
            
            headdata = (IR160struct.File_Para_t)BytesToStruct(imagebytes, typeof(IR160struct.File_Para_t), nowdatanum);
            // Marshal.SizeOf gives the header's unmanaged size, so the cursor moves just past it.
            nowdatanum += Marshal.SizeOf(headdata);
        }

        public string FilePath
        {
            get { return filePath; }
        }
        public string FileName
        {
            get { return filename; }
        }
        public IR160struct.File_Para_t FilePara
        {
            get { return headdata; }
        }
        public IRObject.ReadType ReadFileType
        {
            get { return filetype; }
            set { filetype = value; }
        }
        protected object BytesToStruct(byte[] bytes, Type structType,int startnum)
        {
            int size = Marshal.SizeOf(structType);
            // Rejects a range that runs past the array before any unmanaged memory is allocated.
            CheckRange(bytes, startnum, size);
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.Copy(bytes, startnum, buffer, size);
                return Marshal.PtrToStructure(buffer, structType);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
        private static void CheckRange(byte[] bytes, int startnum, int length)
        {
            if (bytes == null)
                throw new ArgumentNullException("bytes");
            // Comparing startnum with bytes.Length - length avoids overflowing startnum + length;
            // for example, length 10 in a 100-byte array allows startnum 0 through 90.
            if (startnum < 0 || length < 0 || startnum > bytes.Length - length)
                throw new ArgumentOutOfRangeException("startnum");
        }

        protected byte[] SoundFile(byte[] imagbyte, int startnum, int length)
        {
            CheckRange(imagbyte, startnum, length);
            byte[] tempsound = new byte[length];
            for (int i = 0; i < tempsound.Length; i++)
            {
                tempsound[i] = imagbyte[startnum + i];
            }
            return tempsound;
        }

        protected Bitmap DealVisibleLightImage(byte[] imagbyte, int startnum, int length)
        {
            CheckRange(imagbyte, startnum, length);
            byte[] tempbyte = new byte[length];
            for (int i = 0; i < tempbyte.Length; i++)
            {
                tempbyte[i] = imagbyte[startnum + i ];
            }
            MemoryStream ms = new MemoryStream(tempbyte);
            // The memory stream is not disposed, because a Bitmap made from a stream needs that
            // stream to stay open for the bitmap's lifetime.
            return new Bitmap(ms);
        }
        protected byte[] CustomData(byte[] imagbyte, int startnum, int length)
        {
            CheckRange(imagbyte, startnum, length);
            byte[] tempcustom = new byte[length];
            Array.Copy(imagbyte, startnum, tempcustom, 0, length);
            return tempcustom;
        }

        protected ushort getShort(byte[] bytes, int startindex)
        {
            // Reads the two bytes at startindex in the machine's byte order, which is
            // little-endian on common platforms.
            return BitConverter.ToUInt16(bytes, startindex);
        }
        public bool isMerge
        {
            get {
                // Both zoom values must be nonzero and must differ from 65535 (0xFFFF) for the
                // image to count as merged.
                if (headdata.Mix_IR_Zoom == 0 || headdata.Mix_Visible_Zoom == 0 
                    || headdata.Mix_IR_Zoom == (float)0xFFFF || headdata.Mix_Visible_Zoom == (float)0xFFFF)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        /// <summary>
        /// 将byte[]转成string类型
        /// </summary>
        public string byte2str(byte[] bytes)
        {
            string str = Encoding.ASCII.GetString(bytes);
            // ASCII decoding turns bytes above 127 into question marks; those are stripped here
            // along with NUL padding.
            str = str.Replace("?", "");
            str = str.Replace("\0", "");
            return str;
        }

    }
}
