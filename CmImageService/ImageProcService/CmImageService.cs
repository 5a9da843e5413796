/*
 * Implements ICmImageService as thin wrappers over the native SDK in CmImageSDKHelper, working on
 * image files named by path. Each operation loads the file into a native handle, runs an SDK call,
 * saves with mcvSaveImage and releases each handle it created with mcvReleaseImage. ResizeImage,
 * RotateImage and FlipImage write back over the source file, while CroppingMulti writes to a
 * separate path. ImageCutting hands detection to CmImageHelper.DetectRectByIntPtr and saves each
 * detected region as a new file beside the source.
 */
using System;
using System.Collections.Generic;
using CmImageService;
using System.Drawing;
using System.IO;
using CmImageService.Enum;

namespace ImageProcService
{
    public class CmImageService : ICmImageService
    {
        #region ICmImageService 成员

        /// <summary>
        /// 多边形裁剪
        /// </summary>
        /// <param name="srcPath">源图片路径</param>
        /// <param name="desPath">目标图片路径</param>
        /// <param name="points">多边形点集合</param>
        /// <returns>成功返回true，失败返回false</returns>
        bool ICmImageService.CroppingMulti(string srcPath, string desPath, int[] points)
        {
            IntPtr imgSrc = CmImageSDKHelper.mcvLoadImage(srcPath);
            CmImageModel.MRectR rectR = new CmImageModel.MRectR();
            // points must hold at least eight ints as X,Y pairs in left-top, right-top,
            // left-bottom, right-bottom order, for example {10,10, 200,12, 8,300, 205,310}; the
            // resulting quadrilateral is passed to mcvKeystoneCorrection.
            rectR.Points = CmImageHelper.ConvertInts2MPoints(points[0], points[1], points[2], points[3], points[4], points[5], points[6], points[7]);
            IntPtr ptrResult = CmImageSDKHelper.mcvKeystoneCorrection(imgSrc, rectR.Points);
            // The save result becomes the return value; both native images are released afterwards
            // whatever it is.
            bool bResult = CmImageSDKHelper.mcvSaveImage(desPath, ptrResult, -1, -1, 75, false);
            CmImageSDKHelper.mcvReleaseImage(imgSrc);
            CmImageSDKHelper.mcvReleaseImage(ptrResult);
            return bResult;

        }

        /// <summary>
        /// 图像识别自动裁剪（多边形）
        /// </summary>
        /// <param name="srcPath">源图片路径</param>
        /// <param name="procPath">裁剪后生成的路径</param>
        /// <param name="isSingleCut">是否需要单张扫描</param>
        /// <param name="mode">模式：0代表正常；1代表稍微严格;2代表非常严格</param>
        /// <param name="formatEnum">裁剪后生成的图片格式</param>
        void ICmImageService.ImageCutting(string srcPath, out List<string> procPath, bool isSingleCut, int mode, ImageFormatEnum formatEnum = ImageFormatEnum.JPG)
        {
            procPath = new List<string>();
            IntPtr imgSrc = CmImageSDKHelper.mcvLoadImage(srcPath);
            using Bitmap bit= new Bitmap(srcPath);
            List<CmImageModel.MRectR> points = CmImageHelper.DetectRectByIntPtr(imgSrc, isSingleCut, bit.Size, mode);
            for (int i = 0; i < points.Count; i++)
            {
                // A region without points still adds an empty string, so procPath[i] always lines
                // up with points[i].
                if (points[i].Points==null)
                {
                    procPath.Add(string.Empty);
                    continue;
                }
                // Each rectangle is marshalled into its own unmanaged block for mcvCutR2 and freed
                // right after that call, before saving.
                int size = System.Runtime.InteropServices.Marshal.SizeOf(points[i]);
                IntPtr imgRectC = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);
                System.Runtime.InteropServices.Marshal.StructureToPtr(points[i], imgRectC, true);
                IntPtr ptrResult = CmImageSDKHelper.mcvCutR2(imgSrc, imgRectC);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(imgRectC);
                string strGuid = System.Guid.NewGuid().ToString();
                // Each cut is written next to the source file under a new GUID name with the
                // extension of formatEnum, so repeated runs never overwrite earlier cuts or the
                // original; a cut that fails to save gives an empty path.
                string strDesUrl = Path.GetDirectoryName(srcPath) + "\\" + strGuid + "." + formatEnum.ToString().ToLower();
                bool saved = CmImageSDKHelper.mcvSaveImage(strDesUrl, ptrResult, -1, -1, 75, false);
                // The cut image is released on every pass, while imgSrc stays alive until all
                // regions have been cut.
                CmImageSDKHelper.mcvReleaseImage(ptrResult);
                procPath.Add(saved ? strDesUrl : string.Empty);
            }
            CmImageSDKHelper.mcvReleaseImage(imgSrc);

        }

        /// <summary>
        /// 图片改变后保存图片
        /// </summary>
        /// <param name="path">图片路径</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        void ICmImageService.ResizeImage(string path, int width, int height)
        {
            IntPtr imgSrc = CmImageSDKHelper.mcvLoadImage(path);
            // The resized image is saved over the file at path; the save result is not reported to
            // the caller.
            IntPtr imgDes = CmImageSDKHelper.mcvResize(imgSrc, width, height, 0, 1);
            CmImageSDKHelper.mcvSaveImage(path, imgDes, -1, -1, 75, false);
            CmImageSDKHelper.mcvReleaseImage(imgSrc);
            CmImageSDKHelper.mcvReleaseImage(imgDes);
        }


        /// <summary>
        /// 控件DLL的初始化
        /// </summary>
        /// <param name="dllPath"></param>
        void ICmImageService.Init(string dllPath)
        {
            // Forwards dllPath to the SDK helper's initialization.
            CmImageSDKHelper.InitCmImageHelper(dllPath);
        }

        /// <summary>
        /// 加载图片
        /// </summary>
        /// <param name="srcPath">图片路径</param>
        /// <returns>控件解析之后的图片指针</returns>
        IntPtr ICmImageService.LoadImage(string srcPath)
        {
            // The returned native handle is not released here; other methods in this class free
            // such handles with mcvReleaseImage, so the caller holds this one.
            return CmImageSDKHelper.mcvLoadImage(srcPath);
        }

        /// <summary>
        /// 旋转图片
        /// </summary>
        /// <param name="image">图片路径</param>
        /// <param name="angle">旋转角度（0-360）</param>
        /// <returns></returns>
        bool ICmImageService.RotateImage(string image, double angle)
        {
            IntPtr imgsrc = CmImageSDKHelper.mcvLoadImage(image);
            // angle is narrowed to float for the SDK call, and the rotated result is saved over
            // the file named by image.
            IntPtr imgDes = CmImageSDKHelper.mcvRotateImage(imgsrc, (float)angle);
            bool bResult = CmImageSDKHelper.mcvSaveImage(image, imgDes, -1, -1, 75, false);
            CmImageSDKHelper.mcvReleaseImage(imgsrc);
            CmImageSDKHelper.mcvReleaseImage(imgDes);
            return bResult;
        }

        /// <summary>
        /// 将图像水平镜像和(或)垂直镜像
        /// </summary>
        /// <param name="path">图片路径</param>
        /// <param name="flipMode">
        /// 0(src,x=0)  水平切换黑白图 MI_DirXTo
        /// 1(src,x=1)  垂直切换黑白图 MI_DirYTo
        /// 2(src,x=2)  图像镜像   MI_DirXYTo
        /// </param>
        /// <returns></returns>
        bool ICmImageService.FlipImage(string path, int flipMode)
        {
            IntPtr imgSrc = CmImageSDKHelper.mcvLoadImage(path);
            // mcvFlip changes the loaded handle itself, with no second image; on failure the
            // handle is released and false returned before anything is written, so the file is not
            // touched.
            bool bResult = CmImageSDKHelper.mcvFlip(imgSrc, flipMode);
            if (!bResult)
            {
                CmImageSDKHelper.mcvReleaseImage(imgSrc);
                return bResult;
            }
            // Saves the flipped handle over the source path, and its result becomes the return
            // value.
            bResult = CmImageSDKHelper.mcvSaveImage(path, imgSrc, -1, -1, 75, false);
            CmImageSDKHelper.mcvReleaseImage(imgSrc);
            return bResult;

        }

        #endregion
    }
}
