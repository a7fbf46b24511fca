/*
 * Carries the result of BytesToUserObj and the input of the one-argument UserObjToBytes: the basic
 * struct plus one list per marker type. The properties only wrap fields. The lists are null on a
 * new object, and the writer treats a null list the same as an empty one.
 */
using System.Collections.Generic;

namespace IRMeterLibrary.IRObject
{
    // 用户截图文件，数据解析模型
    public class ReadUserIRObject
    {
        private IR_UserBasic_Struct basicData;//用户截图文件，数据结构体
        public IR_UserBasic_Struct IRBaseData
        {
            get => basicData;
            set => basicData = value;
        }
        private List<IR_Line_Struct> lineList;//用户截图文件，线 数据
        public List<IR_Line_Struct> LineListData
        {
            get => lineList;
            set => lineList = value;
        }
        private List<IR_Point_Struct> pointList;//用户截图文件，点 数据
        public List<IR_Point_Struct> PointListData
        {
            get => pointList;
            set => pointList = value;
        }
        private List<IR_Rect_Struct> rectList;//用户截图文件，区域 数据
        public List<IR_Rect_Struct> RectListData
        {
            get => rectList;
            set => rectList = value;
        }
        private List<IR_PointToPoint_Struct> pointToPointList;//用户截图文件，P2P 数据
        public List<IR_PointToPoint_Struct> PointToPointListData
        {
            get => pointToPointList;
            set => pointToPointList = value;
        }
    }
}
