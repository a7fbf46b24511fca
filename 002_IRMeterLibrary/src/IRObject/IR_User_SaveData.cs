/*
 * A mutable set of image settings for a saved user snapshot: colour, image type, level, span, the
 * max and min temperatures, and a version code. There is no logic. Every field starts at its
 * type's default, and VersionCode is set to zero explicitly.
 */
namespace IRMeterLibrary.IRObject
{
    //用户截图数据结构
    public class IR_User_SaveData {
        // 图像参数
        private short userColor;
        public short UserColor
        {
            get { return userColor; }
            set { userColor = value; }
        }
        private short userImageType;
        public short UserImageType
        {
            get { return userImageType; }
            set { userImageType = value; }
        }
        /// <summary>
        /// Level and span are ints, while colour and image type are shorts.
        /// </summary>
        private int userLevel;
        public int UserLevel
        {
            get { return userLevel; }
            set { userLevel = value; }
        }

        private int userSpan;
        public int UserSpan
        {
            get { return userSpan; }
            set { userSpan = value; }
        }

        private float maxTemp;
        public float MaxTemp
        {
            get { return maxTemp; }
            set { maxTemp = value; }
        }
        private float minTemp;
        public float MinTemp
        {
            get { return minTemp; }
            set { minTemp = value; }
        }


        // 新增结构体数据标识
        private int versionCode = 0;
        public int VersionCode
        {
            get { return versionCode; }
            set { versionCode = value; }
        }
    }
}
