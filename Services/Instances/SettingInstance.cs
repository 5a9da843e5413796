/*
 * Holds the capture settings in memory: save path and file-name prefix with their modes,
 * compression level, output format, microphone switch and licence code, each with a plain setter
 * and getter. Nothing here stores the values to disk or checks them; VideoInstance.StartRecord
 * reads the compression level to pick a bit rate and the microphone switch to decide whether audio
 * goes into the recording.
 */
using CommonLib.Events.Enums;
using CommonLib.Helpers;

namespace Services.Instances
{
    public class SettingInstance
    {
        private string _currentSavePath = string.Empty;
        private string _currentSavePrefix = string.Empty;
        private SettingSaveTypeEnum _savePathType = SettingSaveTypeEnum.UserSet;
        private SettingSavePrefixTypeEnum _settingSavePrefix = SettingSavePrefixTypeEnum.UserSet;
        /// <summary>
        /// Defaults to low compression, which StartRecord maps to its highest bit rate, 20480.
        /// </summary>
        private CompressionTypeEnum _compressionType = CompressionTypeEnum.Low_Compression_Rate;
        private OutputForamtTypeEnum _outputFormatType = OutputForamtTypeEnum.MP4;
        /// <summary>
        /// Defaults to on; StartRecord records audio only when this is true and a current audio
        /// device is set.
        /// </summary>
        private bool isEnableMic = true;
        private string LicencesCode = string.Empty;
        public SettingInstance()
        {
            // The save path starts at PathHelper's album path and the prefix at "File"; the
            // setters replace either with any string, null included.
            this._currentSavePath = PathHelper.GetCurrentAlbumPath();
            this._currentSavePrefix = "File";
        }


        public void SetCurrentSavePath(string path)
        {
            this._currentSavePath = path;
        }

        public void SetCurrentSavePrefix(string prefix)
        {
            this._currentSavePrefix = prefix;
        }

        public void SetSaveType(SettingSaveTypeEnum type)
        {
            this._savePathType = type;
        }

        public void SetSavePrefixType(SettingSavePrefixTypeEnum type)
        {
            this._settingSavePrefix = type;
        }

        public void SetCompressionType(CompressionTypeEnum type)
        {
            this._compressionType = type;
        }

        public void SetOutputFormatType(OutputForamtTypeEnum type)
        {
            this._outputFormatType = type;
        }

        public void SetIsEnableMic(bool result)
        {
            this.isEnableMic = result;
        }
        public string GetCurrentSavePath()
        {
            return this._currentSavePath;
        }

        public string GetCurrentSavePrefix()
        {
            return this._currentSavePrefix;
        }

        public SettingSaveTypeEnum GetSaveType()
        {
            return this._savePathType;
        }

        public SettingSavePrefixTypeEnum GetSavePrefix()
        {
            return this._settingSavePrefix;
        }

        public CompressionTypeEnum GetCompression()
        {
            return this._compressionType;
        }

        public OutputForamtTypeEnum GetOutputFormat()
        {
            return this._outputFormatType;
        }

        public bool GetIsEnableMic()
        {
            return this.isEnableMic;
        }

        public string GetLicencesCode()
        {
            return this.LicencesCode;
        }

        public void SetLicencesCode(string code)
        {
            this.LicencesCode=code;
        }
    }
}
