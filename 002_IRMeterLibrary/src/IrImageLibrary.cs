/*
 * Converts between a ReadUserIRObject and raw user-data bytes on top of Irimage_data. Reading
 * decodes the loaded UserBytes. Saving encodes the object and hands it to the byte-array SaveAs.
 */
using System.Drawing;
using IRMeterLibrary;
using IRMeterLibrary.IRObject;

namespace IRMeterLibrary
{
	/// <summary>
	/// 红外图像库类
	/// </summary>
	public class IrImageLibrary : Irimage_data
	{
		/// <summary>
		/// 获取用户自定义数据对象
		/// </summary>
        /// <returns>IR用户自定义数据</returns>
		public ReadUserIRObject getUserSaveObject()
		{
			ReadUserIRObject userData = IR_UserData_tools.BytesToUserObj(UserBytes);
			return userData;
		}
		public int SaveAs(string _fileName, Bitmap bmp, ReadUserIRObject userData,int imageType)
		{
			byte[] userBytes = IR_UserData_tools.UserObjToBytes(userData);
			return SaveAs(_fileName, bmp, userBytes,imageType);
		}
	}
}
