using System;
using System.Collections.Generic;
using CmImageService.Enum;


namespace ImageProcService
{
    /// <summary>
    /// CM图像处理服务接口
    /// </summary>
    public interface ICmImageService
    {
    

        /// <summary>
        ///NEW Cut. 
        /// </summary>
        /// <param name="srcPath"> image路径</param>
        /// <param name="procPath">返回分割后的image路径</param>
        /// <param name="isSingleCut">是否单粒度分割</param>
        /// <param name="mode">模式，saveDirect:0, saveTurnPage:1,fileList:2,sendToRecogServer:3,copyAndSave:4,phoneDecode:5 </param>
        ///<param name="formatEnum">返回的格式</param>
        void ImageCutting(string srcPath, out List<string> procPath, bool isSingleCut, int mode, ImageFormatEnum formatEnum = ImageFormatEnum.JPG);

        /// <summary>
        /// GC重试用于解决内存泄漏的方案
        /// </summary>
        /// <param name="srcPath"></param>
        /// <returns></returns>
        IntPtr LoadImage(string srcPath);

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="dllPath">dll地址</param>
        void Init(string dllPath);

        /// <summary>
        /// 多区域裁剪
        /// </summary>
        /// <param name="srcPath">图片源路径</param>
        /// <param name="desPath">目标路径</param>
        /// <param name="points">裁剪位置</param>
        /// <returns></returns>
        bool CroppingMulti(string srcPath, string desPath, int[] points);

        /// <summary>
        /// 图像压缩
        /// </summary>
        /// <param name="srcPath">图片源路径</param>
        void ResizeImage(string srcPath, int width, int height);

        /// <summary>
        /// 图片旋转
        /// </summary>
        /// <param name="image"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        bool RotateImage(string image, double angle);

        /// <summary>
        /// 图像么翻转
        /// </summary>
        /// <param name="image"></param>
        /// <param name="flipMode"></param>
        /// <returns></returns>
        bool FlipImage(string image, int flipMode);
    }
}
