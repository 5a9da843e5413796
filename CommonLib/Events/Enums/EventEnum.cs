/*
 * Names the events passed around the application, covering app lifetime, drawing tool settings,
 * recording, licensing and page changes. Values are implicit and count up from zero, so inserting
 * a member renumbers every member after it, and anything that relies on the numbers would change
 * meaning.
 */
namespace CommonLib.Events.Enums
{
    public enum EventEnum
    {
        /// <summary>
        /// FirstLoad has the value zero, so an unset EventEnum reads as FirstLoad.
        /// </summary>
        FirstLoad,
        FocusThis,
        CloseApp,
        MinimizeApp,
        SetDraw,

        /// <summary>
        /// 變更繪圖圖釘
        /// </summary>
        SetPenColor,
        SetPenSize,
        SetPenOpacity,
        SetPenDisTime,
        SetRectMode,
        SetEraserMode,
        SetEraserSize,
        IsCanUndo,
        Undo,
        SetMarkingMode,
        SetFreeze,
        IsCanShot,
        ChoseFile,
        CloseFile,
        OpenSplit,
        ExitSplit,
        SetFlow,
        ComparisonLoaded,
        SetCountValue,
        SnapScreen,
        OpenStampPanel,
        CloseStampPanel,
        SetLink,
        IsCanAutoFocus,
        AutoFocus,
        SetAF,
        SetPTZ,
        SetNoCameraInfo,
        TranslateBirdeyes,
        DefaultSettings,
        StartRecord,
        StopRecord,
        CanStopRecord,
        RestoreRecord,
        HasLicense,
        NoLicense,
        DisableGestrueReferencePage,
        DecideShow,
        CloseDecideShow,
        ChangeManual,
        ChangeSecond5,
        ChangeSecond10,
        SingleCut,
        MultiCut,
        HideBar,
        AutoHideBar,
        AdjustmentMenuIsOpen,
        ReverseSideMenu,
        DisableEnableBtn,
        EnterPapersDesign,
        EnterMainPage,
        OpenFileCtrlState,
        OpenSpectrometerControl,
        OpenInstructorApp,
        FreezeScreen,
        FlashCard,
        OpenImageViewControl,
        RemoveLasso,
        DeviceModel,
        CloseImageEvent,
        HideCameraFindEvent,
        SaveLanguageEvent
    }
}
