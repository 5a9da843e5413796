/*
 * Holds the string keys for localized texts. LanguageInstance.Read looks each value up in the
 * dictionary built from the Display entries of the current language's XML file, and returns an
 * empty string for a key the file lacks. These are C# const fields, so their values are copied
 * into every assembly that uses them at compile time: changing a value means rebuilding those
 * callers as well. Renaming only an identifier leaves the lookup unchanged, since the lookup uses
 * the string value.
 */
namespace CommonLib.Languages.Consts
{
    /// <summary>
    /// Has only constant members and no instance state, so callers write LanguageKeys.Common_Ok
    /// rather than creating an object.
    /// </summary>
    public class LanguageKeys
    {

        /// <summary>
        /// Each value here equals its identifier, so the XML file needs a Display entry whose Key
        /// attribute is exactly "Common_Ok" or "Common_Cancel". The dictionary that Read searches
        /// uses the default string comparer, so the match is ordinal and case-sensitive.
        /// </summary>
        public const string Common_Ok = "Common_Ok";
        public const string Common_Cancel = "Common_Cancel";

        #region NetworkDevice

        /// <summary>
        /// NetworkDevice keys. Each string must appear verbatim as a Display Key in every language
        /// file, or Read returns an empty string for the active language.
        /// </summary>
        public const string NetworkDevice_Connect = "NetworkDevice_Connect";
        public const string NetworkDevice_IP = "NetworkDevice_IP";
        public const string NetworkDevice_Name = "NetworkDevice_Name";
        public const string NetworkDevice_Title = "NetworkDevice_Title";

        /// <summary>
        /// Login keys extend the NetworkDevice prefix with "_Login_". They are separate dictionary
        /// entries and share nothing with the keys above except the text of the prefix.
        /// </summary>
        public const string NetworkDevice_Login_Title = "NetworkDevice_Login_Title";
        public const string NetworkDevice_Login_User = "NetworkDevice_Login_User";
        public const string NetworkDevice_Login_Pwd = "NetworkDevice_Login_Pwd";
        public const string NetworkDevice_Login_Login = "NetworkDevice_Login_Login";
        public const string NetworkDevice_Login_Error = "NetworkDevice_Login_Error";
        #endregion

        #region LeftToolsBar

        /// <summary>
        /// LeftToolsBar keys. LeftToolsBar_Visualizer and RightToolsBar_Visualizer are distinct
        /// strings, so each needs its own translation entry even if both show the same text.
        /// </summary>
        public const string LeftToolsBar_Menu = "LeftToolsBar_Menu";
        public const string LeftToolsBar_Minimize = "LeftToolsBar_Minimize";
        public const string LeftToolsBar_Exit = "LeftToolsBar_Exit";
        public const string LeftToolsBar_Whiteboard = "LeftToolsBar_Whiteboard";
        public const string LeftToolsBar_Settings = "LeftToolsBar_Settings";
        public const string LeftToolsBar_About = "LeftToolsBar_About";
        public const string LeftToolsBar_Visualizer = "LeftToolsBar_Visualizer";

        #endregion

        #region RightToolsBar

        /// <summary>
        /// RightToolsBar keys. Paired keys such as SplitScreen/ExitSplit and ShowFolder/HideFolder
        /// are separate entries; swapping texts between them needs only XML edits, not code
        /// changes.
        /// </summary>
        public const string RightToolsBar_Album = "RightToolsBar_Album";
        public const string RightToolsBar_Photo = "RightToolsBar_Photo";
        public const string RightToolsBar_Video = "RightToolsBar_Video";
        public const string RightToolsBar_SwitchVideo = "RightToolsBar_SwitchVideo";
        public const string RightToolsBar_Visualizer = "RightToolsBar_Visualizer";
        public const string RightToolsBar_SplitScreen = "RightToolsBar_SplitScreen";
        public const string RightToolsBar_ExitSplit = "RightToolsBar_ExitSplit";
        public const string RightToolsBar_ShowFolder = "RightToolsBar_ShowFolder";
        public const string RightToolsBar_HideFolder = "RightToolsBar_HideFolder";
        public const string RightToolsBar_Selected = "RightToolsBar_Selected";
        public const string RightToolsBar_AddFileTip = "RightToolsBar_AddFileTip";
        #endregion

        #region VideoModel
        /// <summary>
        /// The #region name is only an editor grouping with no effect at run time.
        /// MainVideo_DeviceTip sits under VideoModel even though its prefix differs, and its lookup
        /// string is still "MainVideo_DeviceTip".
        /// </summary>
        public const string VideoModel_Recording = "VideoModel_Recording";
        public const string MainVideo_DeviceTip = "MainVideo_DeviceTip";

        #endregion

        #region SettingsPage

        /// <summary>
        /// SettingsPage keys start here. The region runs on to Auto_Fit and also holds several keys
        /// that carry no SettingsPage prefix.
        /// </summary>
        public const string SettingsPage_Title = "SettingsPage_Title";
        public const string SettingsPage_Close = "SettingsPage_Close";
        public const string SettingsPage_Default = "SettingsPage_Default";

        /// <summary>
        /// General-section keys. Their values keep the full "SettingsPage_General_" prefix, so the
        /// XML entries must spell out the whole string.
        /// </summary>
        public const string SettingsPage_General = "SettingsPage_General";
        public const string SettingsPage_General_PrefixFormat = "SettingsPage_General_PrefixFormat";
        public const string SettingsPage_General_PrefixFormatRestrict = "SettingsPage_General_PrefixFormatRestrict";
        public const string SettingsPage_General_FileNameFormat = "SettingsPage_General_FileNameFormat";
        public const string SettingsPage_General_DateFormat = "SettingsPage_General_DateFormat";
        public const string SettingsPage_General_FilePath = "SettingsPage_General_FilePath";
        public const string SettingsPage_General_Browser = "SettingsPage_General_Browser";
        public const string SettingsPage_General_AlwaysAsk = "SettingsPage_General_AlwaysAsk";

        /// <summary>
        /// Keys under the "_DateTable_" infix, one per column name given in the identifier; each is
        /// looked up independently.
        /// </summary>
        public const string SettingsPage_General_DeviceManager = "SettingsPage_General_DeviceManager";
        public const string SettingsPage_General_DateTable_No = "SettingsPage_General_DateTable_No";
        public const string SettingsPage_General_DateTable_ConnectType = "SettingsPage_General_DateTable_ConnectType";
        public const string SettingsPage_General_DateTable_DeviceName = "SettingsPage_General_DateTable_DeviceName";
        public const string SettingsPage_General_DateTable_MacAddress = "SettingsPage_General_DateTable_MacAddress";
        public const string SettingsPage_General_DateTable_Status = "SettingsPage_General_DateTable_Status";


        /// <summary>
        /// Video-section keys, following the same rule that value equals identifier, apart from the
        /// two entries that follow SettingsPage_Video_AF.
        /// </summary>
        public const string SettingsPage_Video = "SettingsPage_Video";
        public const string SettingsPage_Video_Microphone = "SettingsPage_Video_Microphone";
        public const string SettingsPage_Video_AF = "SettingsPage_Video_AF";
        /// <summary>
        /// Here the value differs from the identifier: it begins "SettingPage_" without the s and
        /// ends in "AF-S" with a hyphen, a character a C# identifier cannot hold. The XML Key must
        /// match the value string, "SettingPage_Video_AF-S", not the identifier; the next line
        /// follows the same pattern with "AF-C".
        /// </summary>
        public const string SettingPage_Video_AF_S = "SettingPage_Video_AF-S";
        public const string SettingPage_Video_AF_C = "SettingPage_Video_AF-C";
        public const string SettingsPage_Video_Frequency = "SettingsPage_Video_Frequency";
        public const string SettingsPage_Video_Device = "SettingsPage_Video_Device";
        public const string SettingsPage_Video_Resolution = "SettingsPage_Video_Resolution";
        public const string SettingsPage_Video_VideoQuality = "SettingsPage_Video_VideoQuality";
        public const string SettingsPage_Video_VideoFormat = "SettingsPage_Video_VideoFormat";
        public const string SettingsPage_Video_Compression = "SettingsPage_Video_Compression";
        public const string SettingsPage_Video_Enable_PIP_View = "SettingsPage_Video_Enable_PIP_View";
        public const string SettingsPage_Video_EnableMic = "SettingsPage_Video_EnableMic";

        public const string SettingsPage_Whiteboard = "SettingsPage_Whiteboard";

        /// <summary>
        /// Keys with no group prefix even though they sit in the SettingsPage region. Their values
        /// still equal their identifiers, so the XML must use these bare strings.
        /// </summary>
        public const string Document_Detect = "Document_Detect";
        public const string Blackboard_Detect = "Blackboard_Detect";
        public const string Whiteboard_Detect = "Whiteboard_Detect";
        public const string Shadow_Free_Handwriting = "Shadow_Free_Handwriting";
        public const string Default_View = "Default_View";
        public const string Auto_Hide_Toolbar_When_Not_in_Use = "Auto_Hide_Toolbar_When_Not_in_Use";
        public const string Manual_Cropping = "Manual_Cropping";
        public const string Single_Auto_Cropping = "Single_Auto_Cropping";
        public const string Multiple_Auto_Cropping = "Multiple_Auto_Cropping";
        /// <summary>
        /// Seconds5 and Seconds10 are separate keys from
        /// CenterToolsBar_SnapshotToolsPanel_FiveSeconds and _TenSeconds; each pair needs its own
        /// translations.
        /// </summary>
        public const string Seconds5 = "Seconds5";
        public const string Seconds10 = "Seconds10";
        public const string USB_Camera = "USB_Camera";
        public const string Display_Wi_Fi_Login_Portal_Automatically = "Display_Wi_Fi_Login_Portal_Automatically";

        /// <summary>
        /// Option-value keys for the Video settings, including ON/OFF, quality levels and
        /// compression levels, each resolved by Read like any other key.
        /// </summary>
        public const string SettingsPage_Video_ON = "SettingsPage_Video_ON";
        public const string SettingsPage_Video_OFF = "SettingsPage_Video_OFF";
        public const string SettingsPage_Video_Quality_Excellent = "SettingsPage_Video_Quality_Excellent";
        public const string SettingsPage_Video_Quality_Good = "SettingsPage_Video_Quality_Good";
        public const string SettingsPage_Video_StandardCompression = "SettingsPage_Video_StandardCompression";
        public const string SettingsPage_Video_LowCompression = "SettingsPage_Video_LowCompression";
        public const string SettingsPage_Video_HighCompression = "SettingsPage_Video_HighCompression";

        /// <summary>
        /// Auto_Fit carries no prefix, so the XML entry is the bare string "Auto_Fit".
        /// </summary>
        public const string Auto_Fit = "Auto_Fit";

        #endregion

        #region AboutPage

        /// <summary>
        /// AboutPage keys. The blank lines between them are layout only.
        /// </summary>
        public const string AboutPage_Title = "AboutPage_Title";

        public const string AboutPage_Activated = "AboutPage_Activated";

        public const string AboutPage_Manufacturer = "AboutPage_Manufacturer";

        public const string AboutPage_DeviceName = "AboutPage_DeviceName";

        public const string AboutPage_VIDAndPID = "AboutPage_VIDAndPID";

        public const string AboutPage_SerialNumber = "AboutPage_SerialNumber";

        public const string AboutPage_FirmwareVersion = "AboutPage_FirmwareVersion";

        /// <summary>
        /// The value keeps the identifier's spelling "CurrentVerion", so the language files must
        /// use that exact spelling for Read to find the text.
        /// </summary>
        public const string AboutPage_CurrentVerion = "AboutPage_CurrentVerion";

        public const string AboutPage_SoftWareUpgrade = "AboutPage_SoftWareUpgrade";

        public const string AboutPage_ActivationState = "AboutPage_ActivationState";
        public const string AboutPage_SignOut = "AboutPage_SignOut";

        
        /// <summary>
        /// Unbind dialog keys, split into one Top and one Bottom error key that are looked up
        /// separately.
        /// </summary>
        public const string AboutPage_DialogUnbind = "AboutPage_DialogUnbind";
        public const string AboutPage_DialogUnbindTopError = "AboutPage_DialogUnbindTopError";
        public const string AboutPage_DialogUnbindBottomError = "AboutPage_DialogUnbindBottomError";

        #endregion

        #region CenterToolsBar

        #region TopSignFlag

        /// <summary>
        /// The CenterToolsBar region nests TopSignFlag, BottomSignFlag and tool-panel regions.
        /// Nesting affects only the editor outline; every key is a flat string looked up on its
        /// own.
        /// </summary>
        public const string CenterToolsBar_Snapshot = "CenterToolsBar_Snapshot";
        public const string CenterToolsBar_Autofocus = "CenterToolsBar_Autofocus";
        public const string CenterToolsBar_Adjustment = "CenterToolsBar_Adjustment";
        
        public const string CenterToolsBar_Annotation = "CenterToolsBar_Annotation";
        public const string CenterToolsBar_Eraser = "CenterToolsBar_Eraser";
        public const string CenterToolsBar_Select = "CenterToolsBar_Select";
        public const string CenterToolsBar_Stamp = "CenterToolsBar_Stamp";
        public const string CenterToolsBar_Undo = "CenterToolsBar_Undo";
        public const string CenterToolsBar_Masking = "CenterToolsBar_Masking";
        

        #endregion

        #region BottomSignFlag

        /// <summary>
        /// BottomSignFlag keys, sharing the "CenterToolsBar_" prefix with the TopSignFlag keys
        /// above.
        /// </summary>
        public const string CenterToolsBar_Capture = "CenterToolsBar_Capture";
        public const string CenterToolsBar_Record = "CenterToolsBar_Record";
        public const string CenterToolsBar_Freeze = "CenterToolsBar_Freeze";
        public const string CenterToolsBar_TextTool = "CenterToolsBar_TextTool";
        public const string CenterToolsBar_Stop = "CenterToolsBar_Stop";
        public const string CenterToolsBar_Link = "CenterToolsBar_Link";
        #endregion

        #region TopSignToolsPanel
        #region SnapshotToolsPanel

        /// <summary>
        /// Snapshot panel keys, each carrying the full "CenterToolsBar_SnapshotToolsPanel_" prefix
        /// in its value.
        /// </summary>
        public const string CenterToolsBar_SnapshotToolsPanel_Title = "CenterToolsBar_SnapshotToolsPanel_Title";
        public const string CenterToolsBar_SnapshotToolsPanel_Snapshot = "CenterToolsBar_SnapshotToolsPanel_Snapshot";
        public const string CenterToolsBar_SnapshotToolsPanel_SelectArea = "CenterToolsBar_SnapshotToolsPanel_SelectArea";
        public const string CenterToolsBar_SnapshotToolsPanel_FiveSeconds = "CenterToolsBar_SnapshotToolsPanel_FiveSeconds";
        public const string CenterToolsBar_SnapshotToolsPanel_TenSeconds = "CenterToolsBar_SnapshotToolsPanel_TenSeconds";
        #endregion

        #region AdjustmentToolsPanel
        /// <summary>
        /// Adjustment panel keys, one per item named in the identifier, plus a Title key and a
        /// Default key.
        /// </summary>
        public const string CenterToolsBar_AdjustmentToolsPanel_Title = "CenterToolsBar_AdjustmentToolsPanel_Title";
        public const string CenterToolsBar_AdjustmentToolsPanel_Auto = "CenterToolsBar_AdjustmentToolsPanel_Auto";
        public const string CenterToolsBar_AdjustmentToolsPanel_Brightness = "CenterToolsBar_AdjustmentToolsPanel_Brightness";
        public const string CenterToolsBar_AdjustmentToolsPanel_Saturation = "CenterToolsBar_AdjustmentToolsPanel_Saturation";
        public const string CenterToolsBar_AdjustmentToolsPanel_Contrast = "CenterToolsBar_AdjustmentToolsPanel_Contrast";
        public const string CenterToolsBar_AdjustmentToolsPanel_FlipAndMirror = "CenterToolsBar_AdjustmentToolsPanel_FlipAndMirror";
        public const string CenterToolsBar_AdjustmentToolsPanel_WhiteBalance = "CenterToolsBar_AdjustmentToolsPanel_WhiteBalance";
        public const string CenterToolsBar_AdjustmentToolsPanel_Rotate = "CenterToolsBar_AdjustmentToolsPanel_Rotate";
        public const string CenterToolsBar_AdjustmentToolsPanel_Zoom = "CenterToolsBar_AdjustmentToolsPanel_Zoom";
        public const string CenterToolsBar_AdjustmentToolsPanel_Default = "CenterToolsBar_AdjustmentToolsPanel_Default";

        #endregion

        #region AnnotationToolsPanel

        /// <summary>
        /// The region is named AnnotationToolsPanel, but the values use the
        /// "CenterToolsBar_PenToolsPanel_" prefix, and that prefix is what the XML must contain.
        /// </summary>
        public const string CenterToolsBar_PenToolsPanel_RectanglePen = "CenterToolsBar_PenToolsPanel_RectanglePen";
        public const string CenterToolsBar_PenToolsPanel_SmoothPen = "CenterToolsBar_PenToolsPanel_SmoothPen";
        public const string CenterToolsBar_PenToolsPanel_HighlighterPen = "CenterToolsBar_PenToolsPanel_HighlighterPen";
        public const string CenterToolsBar_PenToolsPanel_DisappearPen = "CenterToolsBar_PenToolsPanel_DisappearPen";
        public const string CenterToolsBar_PenToolsPanel_LineStyle = "CenterToolsBar_PenToolsPanel_LineStyle";
        public const string CenterToolsBar_PenToolsPanel_Thickness = "CenterToolsBar_PenToolsPanel_Thickness";
        public const string CenterToolsBar_PenToolsPanel_Opacity = "CenterToolsBar_PenToolsPanel_Opacity";
        public const string CenterToolsBar_PenToolsPanel_DisappearingTime = "CenterToolsBar_PenToolsPanel_DisappearingTime";
        public const string CenterToolsBar_PenToolsPanel_Seconds = "CenterToolsBar_PenToolsPanel_Seconds";


        #endregion

        #region EraserToolsPanel

        /// <summary>
        /// Eraser panel keys, with a Title key followed by one key per eraser option.
        /// </summary>
        public const string CenterToolsBar_EraserToolsPanel_Title = "CenterToolsBar_EraserToolsPanel_Title";
        public const string CenterToolsBar_EraserToolsPanel_PointEraser = "CenterToolsBar_EraserToolsPanel_PointEraser";
        public const string CenterToolsBar_EraserToolsPanel_SelectEraser = "CenterToolsBar_EraserToolsPanel_SelectEraser";
        public const string CenterToolsBar_EraserToolsPanel_ClearAll = "CenterToolsBar_EraserToolsPanel_ClearAll";


        #endregion

        #region SelectToolsPanel

        /// <summary>
        /// The second value keeps the spelling "Selcet", so the language files must use
        /// "CenterToolsBar_SelectToolsPanel_Selcet".
        /// </summary>
        public const string CenterToolsBar_SelectToolsPanel_Move = "CenterToolsBar_SelectToolsPanel_Move";
        public const string CenterToolsBar_SelectToolsPanel_Selcet = "CenterToolsBar_SelectToolsPanel_Selcet";

        #endregion

        #region MaskingToolsPanel

        /// <summary>
        /// Two title keys under the MaskingToolsPanel prefix, one for Masking and one for
        /// Spotlight.
        /// </summary>
        public const string CenterToolsBar_MaskingToolsPanel_MaskingTitle = "CenterToolsBar_MaskingToolsPanel_MaskingTitle";
        public const string CenterToolsBar_MaskingToolsPanel_SpotlightTitle = "CenterToolsBar_MaskingToolsPanel_SpotlightTitle";

        #endregion

        #endregion

        #endregion

        #region MainVideo
        /// <summary>
        /// MainVideo keys are the only ones prefixed "Key_". Each filter name follows
        /// "Key_VideoFilter_", and a bare Key_VideoFilter entry comes before them.
        /// </summary>
        public const string Key_VideoFilter = "Key_VideoFilter";
        public const string Key_VideoFilter_Normal = "Key_VideoFilter_Normal";
        public const string Key_VideoFilter_Grayscale = "Key_VideoFilter_Grayscale";
        public const string Key_VideoFilter_BW = "Key_VideoFilter_BW";
        public const string Key_VideoFilter_Invert = "Key_VideoFilter_Invert";
        public const string Key_VideoFilter_InvertBW = "Key_VideoFilter_InvertBW";
        public const string Key_VideoFilter_GreenOnBlack = "Key_VideoFilter_GreenOnBlack";
        public const string Key_VideoFilter_YellowOnBlack = "Key_VideoFilter_YellowOnBlack";
        public const string Key_VideoFilter_YellowOnBlue = "Key_VideoFilter_YellowOnBlue";

        #endregion

        #region Comparisson

        /// <summary>
        /// The value keeps the double-s spelling "Comparisson" from the identifier, and the XML
        /// entry must match it.
        /// </summary>
        public const string ComparissonModel_AddItem = "ComparissonModel_AddItem";

        #endregion

        #region Gesture
        /// <summary>
        /// Gesture name keys. The matching "...Tip" keys below are separate entries, so a gesture
        /// name and its tip are translated independently.
        /// </summary>
        public const string Gesture_DoubleFingerScale = "Gesture_DoubleFingerScale";
        public const string Gesture_MultiFingerTranslate = "Gesture_MultiFingerTranslate";
        public const string Gesture_SingleFingerScale = "Gesture_SingleFingerScale";
        public const string Gesture_Tip = "Gesture_Tip";

        public const string Gesture_DoubleFingerScaleTip = "Gesture_DoubleFingerScaleTip";
        public const string Gesture_MultiFingerTranslateTip = "Gesture_MultiFingerTranslateTip";
        public const string Gesture_SingleFingerScaleTip = "Gesture_SingleFingerScaleTip";

        public const string Gesture_Title = "Gesture_Title";
        #endregion

        #region Activation
        /// <summary>
        /// Activation keys. The values keep the spellings "Acitvate" and "Sucess", so files must
        /// use those exact strings.
        /// </summary>
        public const string Activation_Acitvate = "Activation_Acitvate";
        public const string Activation_DialogErrorBottomTip = "Activation_DialogErrorBottomTip";
        public const string Activation_DialogErrorTopTip = "Activation_DialogErrorTopTip";
        public const string Activation_DialogTip = "Activation_DialogTip";
        public const string Activation_Done = "Activation_Done";
        public const string Activation_Error = "Activation_Error";
        public const string Activation_ErrorDetailTip = "Activation_ErrorDetailTip";
        public const string Activation_ErrorTip = "Activation_ErrorTip";
        public const string Activation_LicencesInvalidTip = "Activation_LicencesInvalidTip";
        public const string Activation_NetErrorInfoTip = "Activation_NetErrorInfoTip";
        public const string Activation_NetErrorInfoDetailTip = "Activation_NetErrorInfoDetailTip";
        public const string Activation_OffLineActivateNow = "Activation_OffLineActivateNow";
        public const string Activation_OffLineBottomTip = "Activation_OffLineBottomTip";
        public const string Activation_OffLineTopTip = "Activation_OffLineTopTip";
        public const string Activation_Sucess = "Activation_Sucess";
        public const string Activation_Title = "Activation_Title";
        public const string Activation_TopTip = "Activation_TopTip";
        public const string Activation_BottomTip = "Activation_BottomTip";
        public const string Activation_DialogUseErrorTip = "Activation_DialogUseErrorTip";
        public const string Activation_DialogUseErrorEndTip = "Activation_DialogUseErrorEndTip";
        public const string Activation_DialogUseErrorBeforeTip = "Activation_DialogUseErrorBeforeTip";
        #endregion

        #region Visualizer
        /// <summary>
        /// Keys with no prefix, each value equal to its identifier.
        /// </summary>
        public const string BoardCam = "BoardCam";
        public const string CommonVisualizer = "CommonVisualizer";
        public const string InnerVisualizer = "InnerVisualizer"; 
        #endregion
    }
}
