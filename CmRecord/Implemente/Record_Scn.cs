/*
 * Wraps a native screen and webcam recording engine that is reached through RecordScnHelper. The
 * engine is loaded and licensed lazily, once per process: a static flag behind a double-checked
 * lock is shared by every instance. Each start method first runs that initialization, then pushes
 * path, quality, the stored frame rate and either a capture region or webcam-only settings before
 * starting. While a webcam recording runs, callers feed frames through InputFrame. StopRecording
 * cancels the background worker and ends the native recording.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;

namespace CmRecord.Implemente
{
    public class Record_Scn : IRecordService
    {
        /// <summary>
        /// Static, so it is shared by all instances. It becomes true only after the whole
        /// initialization sequence succeeds, and nothing shown resets it.
        /// </summary>
        private static bool isInit = false;
        /// <summary>
        /// Static, so that instances on different threads take turns running the one-time native
        /// initialization.
        /// </summary>
        private static object initLockObject = new object();

        private int recordWidth = 0;
        private int recordHeight = 0;
        private string recordFilePath = string.Empty;
        private double recordRate = 30;  //帧率

        //麦克风音量检测
        private BackgroundWorker getMicrophoneVolume;

        public Record_Scn()
        {
            // Cancellation support is enabled so that StopRecording can call CancelAsync on this
            // worker.
            getMicrophoneVolume = new BackgroundWorker();
            getMicrophoneVolume.WorkerSupportsCancellation = true;
            getMicrophoneVolume.DoWork += new DoWorkEventHandler(GetMicrophoneVolume_DoWork);
        }

        private void GetMicrophoneVolume_DoWork(object sender, DoWorkEventArgs e)
        {
        }

        /// <summary>
        /// 获取麦克风列表
        /// </summary>
        List<Model.MicroPhone> IRecordService.GetMicroPhone()
        {
            // The list is returned empty, never null, when the engine cannot be initialized.
            List<Model.MicroPhone> microphones = new List<Model.MicroPhone>();

            InitializeRecord();
            if (!isInit) return microphones;
            //麦克风
            int devCount = RecordScnHelper.ScnLib_GetAudioSourceDeviceCount(false);
            // Each device's position becomes its IndexKey, which is the index SetMicroPhone later
            // passes to SelectAudioSourceDevice with the same false flag used here.
            for (int i = 0; i < devCount; i++)
            {
                // The native call writes the device name into this 300-character buffer.
                StringBuilder micDevN = new StringBuilder(300);
                RecordScnHelper.ScnLib_GetAudioSourceDeviceW(false, i, micDevN);
                microphones.Add(new Model.MicroPhone() { IndexKey = i, Name = micDevN.ToString() });
            }

            return microphones;
        }

        //输入摄像头数据源
        bool IRecordService.InputFrame(IntPtr frame, int width, int height, int bitCount)
        {
            //有摄像头
            if (isInit && RecordScnHelper.ScnLib_IsRecording())
            {
                // When the engine is not initialized or not recording, the frame is dropped, yet
                // the method still reports true.
                RecordScnHelper.ScnLib_InputWebcamFrame(frame, width, height, bitCount);
            }
            return true;
        }

        //设置帧率
        bool IRecordService.SetFrameRate(int rate)
        {
            // recordRate keeps the rate, because the start methods set the frame rate again.
            recordRate = rate;
            // The rate is also pushed to the engine at once.
            RecordScnHelper.ScnLib_SetVideoFrameRate(rate);
            return true;
        }

        //选择麦克风
        bool IRecordService.SetMicroPhone(int indexKey)
        {
            // The source flagged true is switched off and the one flagged false is switched on.
            // Choosing a microphone therefore re-enables audio even after SetRecordAudio(false).
            RecordScnHelper.ScnLib_RecordAudioSource(true, false);
            RecordScnHelper.ScnLib_RecordAudioSource(false, true);
            RecordScnHelper.ScnLib_SelectAudioSourceDevice(false, indexKey);
            return true;
        }

        //设置多录模式参数
        bool IRecordService.SetMultiRecordParam(int layoutMode, int[] offsetX, int[] offsetY, int[] width, int[] height)
        {
            throw new NotSupportedException();
        }

        //设置保存路径
        bool IRecordService.SetPath(string savePath)
        {
            //创建目录
            try
            {
                // Only the message of a creation failure survives, wrapped in a plain Exception.
                // The path is stored only after the directory exists.
                if (!Directory.Exists(savePath))
                {
                    Directory.CreateDirectory(savePath);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Create Directory Fail..." + ex.Message);
            }

            recordFilePath = savePath;

            return true;
        }

        //设置是否录制音频
        bool IRecordService.SetRecordAudio(bool isRecordAudio)
        {
            // The true-flagged source is always turned off here; only the false-flagged source
            // follows the caller's choice.
            RecordScnHelper.ScnLib_RecordAudioSource(true, false);
            RecordScnHelper.ScnLib_RecordAudioSource(false, isRecordAudio);
            return true;
        }

        //设置强制分辨率
        bool IRecordService.SetResolution(int width, int height)
        {
            recordWidth = width;    //视频宽
            recordHeight = height;  //视频高
            return true;
        }

        bool IRecordService.SetScreenPosition(int left, int top, int right, int bottom)
        {
            // Right and bottom are edges, not sizes. For example, left 100 with width 800 gives
            // right 900.
            RecordScnHelper.ScnLib_SetCaptureRegion(left, top, right, bottom);
            return true;
        }

        bool IRecordService.StartRecording()
        {
            throw new NotSupportedException();
        }

        bool IRecordService.StartRecording(string savePath, int width, int height, int quality = 26)
        {
            InitializeRecord();
            // Returns false without touching the engine when initialization failed.
            if (!isInit) return false;
            RecordScnHelper.ScnLib_SetVideoPathW(savePath);
            RecordScnHelper.ScnLib_SetVideoResolution(width, height);
            RecordScnHelper.ScnLib_SetVideoQuality(quality);    //0-51 值越小，质量越好
            // Reapplies the rate kept by SetFrameRate, default 30.
            RecordScnHelper.ScnLib_SetVideoFrameRate(recordRate);
            // Webcam-only mode records the frames supplied through InputFrame rather than the
            // screen.
            RecordScnHelper.ScnLib_RecordWebcamOnly(true);
            RecordScnHelper.ScnLib_SetWebcamDirection(false, true);
            return RecordScnHelper.ScnLib_StartRecording();
        }

        bool IRecordService.StartRecordingScreen()
        {
            throw new NotSupportedException();
        }

        bool IRecordService.StartRecordingScreen(string savePath, int left, int top, int right, int bottom, int quality = 28)
        {
            InitializeRecord();
            if (!isInit) return false;
            RecordScnHelper.ScnLib_SetVideoPathW(savePath);
            RecordScnHelper.ScnLib_SetVideoQuality(quality);  //0-51 值越小，质量越好
            RecordScnHelper.ScnLib_SetVideoFrameRate(recordRate);
            // No output resolution is set on this path, unlike the webcam start.
            RecordScnHelper.ScnLib_SetCaptureRegion(left, top, right, bottom);
            bool started = RecordScnHelper.ScnLib_StartRecording();
            //更新音量
            if (started)
            {
                // RunWorkerAsync throws if the worker is still running, for example when a
                // previous cancellation has not finished.
                if (!getMicrophoneVolume.IsBusy)
                {
                    getMicrophoneVolume.RunWorkerAsync();
                }
            }
            return started;
        }

        bool IRecordService.StopRecording()
        {
            // When nothing is recording, this is a no-op that still returns true.
            if (isInit && RecordScnHelper.ScnLib_IsRecording())
            {
                //停止麦克风线程
                if (getMicrophoneVolume.IsBusy)
                {
                    // CancelAsync only sets CancellationPending; the worker stops only if its
                    // DoWork checks that flag.
                    getMicrophoneVolume.CancelAsync();
                }
                RecordScnHelper.ScnLib_StopRecording();
            }
            return true;
        }

        private void InitializeRecord()
        {
            // The outer check skips the lock once initialization is done. The inner check stops a
            // thread that waited on the lock from repeating work another thread has just finished.
            if (!isInit)
            {
                lock (initLockObject)
                {
                    if (!isInit)
                    {
                        // The library is loaded before the component check, because the check is
                        // itself a native call.
                        RecordScnHelper.LoadScnLibrary();
                        bool istrue = RecordScnHelper.ScnLib_CheckComponents();
                        if (istrue)
                        {
                            bool bl = false;
                            // The engine is configured and initialized only if the component check
                            // and the license call both succeed; otherwise isInit stays false,
                            // the calling method gives up, and every later call retries the whole
                            // sequence.
                            bl = RecordScnHelper.ScnLib_SetLicenseW("ExampleCompany", "rd@example.example", "YOUR-LICENSE-KEY");
                            if (bl)
                            {
                                RecordScnHelper.ScnLib_Initialize();
                                RecordScnHelper.ScnLib_SetAudioBitrate(64); //设置音频比特率64000
                                isInit = true;
                            }
                        }
                    }
                }
            }
        }
    }
}
