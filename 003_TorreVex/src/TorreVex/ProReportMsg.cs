/*
 * Holds the text and image fields of one measurement report: the reporting company, the customer,
 * the measured site, the instrument, two dates, two image paths, a logo and free text. Every
 * member is a plain property over a private field. There is no validation, parsing or change
 * notification. Callers fill an instance field by field and read the values back, and the
 * constructor only sets the starting values.
 */
using System.Drawing;

namespace TorreVex
{
    public class ProReportMsg
    {
        /// <summary>
        /// Sets most string properties to empty strings so callers can concatenate or measure them
        /// without null checks. Description and Comment are not set here and start as null, and
        /// Logo also starts as null, so code reading those three must allow for null.
        /// </summary>
        public ProReportMsg()
        {
            this.IrImgPath = "";
            this.VisImgPath = "";

            CompanyCity = "";
            CompanyAddress = "";
            CompanyEMial = "";
            CompanyName = "";
            CompanyTel = "";
            ProjectName = "";
            MeasurementDate = "";
            ReportDate = "";
            Model = "";
            SerialNum = "";
            Manufacturer = "";
            CusName = "";
            CusAddress = "";
            CusCity = "";
            MeasureName = "";
            MeasureAddress = "";
            MeasureCity = "";
        }

        private string _companyCity;
        public string CompanyCity
        {
            get { return _companyCity; }
            set { _companyCity = value; }
        }

        private string _companyAddress;
        public string CompanyAddress
        {
            get { return _companyAddress; }
            set { _companyAddress = value; }
        }

        private string _companyEMial;
        public string CompanyEMial
        {
            get { return _companyEMial; }
            set { _companyEMial = value; }
        }

        private string _companyName;
        public string CompanyName
        {
            get { return _companyName; }
            set { _companyName = value; }
        }

        private string _companyTel;
        public string CompanyTel
        {
            get { return _companyTel; }
            set { _companyTel = value; }
        }

        private string _projectName;
        public string ProjectName
        {
            get { return _projectName; }
            set { _projectName = value; }
        }

        /// <summary>
        /// Both dates are kept as free text rather than DateTime, so whatever format the caller
        /// supplies is stored unchanged and nothing here checks or parses it.
        /// </summary>
        private string _measurementDate;
        public string MeasurementDate
        {
            get { return _measurementDate; }
            set { _measurementDate = value; }
        }

        private string _reportDate;
        public string ReportDate
        {
            get { return _reportDate; }
            set { _reportDate = value; }
        }

        private string _model;
        public string Model
        {
            get { return _model; }
            set { _model = value; }
        }

        private string _serialNum;
        public string SerialNum
        {
            get { return _serialNum; }
            set { _serialNum = value; }
        }

        private string _manufacturer;
        public string Manufacturer
        {
            get { return _manufacturer; }
            set { _manufacturer = value; }
        }

        private string _cusName;
        public string CusName
        {
            get { return _cusName; }
            set { _cusName = value; }
        }

        private string _cusAddress;
        public string CusAddress
        {
            get { return _cusAddress; }
            set { _cusAddress = value; }
        }

        private string _cusCity;
        public string CusCity
        {
            get { return _cusCity; }
            set { _cusCity = value; }
        }

        private string _measureName;
        public string MeasureName
        {
            get { return _measureName; }
            set { _measureName = value; }
        }

        private string _measureAddress;
        public string MeasureAddress
        {
            get { return _measureAddress; }
            set { _measureAddress = value; }
        }

        private string _measureCity;
        public string MeasureCity
        {
            get { return _measureCity; }
            set { _measureCity = value; }
        }

        /// <summary>
        /// The class only holds this Image reference and never disposes it. Whoever assigns the
        /// image keeps charge of its lifetime, and replacing it does not release the old one.
        /// </summary>
        private Image _logo;
        public Image Logo
        {
            get { return _logo; }
            set { _logo = value; }
        }

        /// <summary>
        /// Image paths are stored as given, and nothing here checks that the file exists or that
        /// the path is well formed. Unlike Description, both paths start as empty strings rather
        /// than null.
        /// </summary>
        private string _irimgpath;
        public string IrImgPath
        {
            get { return _irimgpath; }
            set { _irimgpath = value; }
        }

        private string _visimgpath;
        public string VisImgPath
        {
            get { return _visimgpath; }
            set { _visimgpath = value; }
        }

        private string _description;
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        private string _comment;
        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }
    }
}
