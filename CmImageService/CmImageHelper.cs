/*
 * Bridges managed rectangle types and the native image SDK for rectangle detection.
 * DetectRectByIntPtr marshals a point-array buffer and a rectangle into unmanaged memory with the
 * private converters, calls the SDK's single or multi detection, and turns the output back into
 * MRectR values with four corner points each. Both unmanaged buffers it allocates are freed with
 * FreeHGlobal before it returns, since ConvertMPointArray2IntPtr and ConvertMRectR2IntPtr leave
 * freeing to their caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Drawing;

namespace CmImageService
{
    class CmImageHelper
    {
        /// <summary>
        /// Corners are stored as left-top, right-top, left-bottom, right-bottom, so index 2 is the
        /// bottom-left corner, not the bottom-right; callers that pass eight ints depend on this
        /// order.
        /// </summary>
        internal static CmImageModel.MPoint[] ConvertInts2MPoints(int lefttopX, int lefttopY, int righttopX, int righttopY, int leftbottomX, int leftbottomY, int rightbottomX, int rightbottomY)
        {
            CmImageModel.MPoint[] pFormMode = new CmImageModel.MPoint[4];
            pFormMode[0] = new CmImageModel.MPoint() { X = lefttopX, Y = lefttopY };
            pFormMode[1] = new CmImageModel.MPoint() { X = righttopX, Y = righttopY };
            pFormMode[2] = new CmImageModel.MPoint() { X = leftbottomX, Y = leftbottomY };
            pFormMode[3] = new CmImageModel.MPoint() { X = rightbottomX, Y = rightbottomY };
            return pFormMode;
        }

        /// <summary>
        /// 内部方法，把MPointArray  转成IntPtr 指针
        /// </summary>
        /// <param name="array"></param>
        /// <returns></returns>
        private static IntPtr ConvertMPointArray2IntPtr(CmImageModel.MPointArray array)
        {
            array = new CmImageModel.MPointArray();

            // Allocates exactly the marshalled size of the structure; the caller owns the returned
            // block and must free it with Marshal.FreeHGlobal, as DetectRectByIntPtr does.
            int size = Marshal.SizeOf(array);
            IntPtr ptr = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr(array, ptr, true);
            return ptr;
        }

        /// <summary>
        /// 内部方法，把MRectR  转成IntPtr 指针
        /// </summary>
        /// <param name="rectR"></param>
        /// <returns></returns>
        private static IntPtr ConvertMRectR2IntPtr(CmImageModel.MRectR rectR)
        {
            // Same pattern as the point-array converter: the caller owns the unmanaged block and
            // frees it.
            int size = Marshal.SizeOf(rectR);
            IntPtr ptr = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr(rectR, ptr, true);
            return ptr;
        }

        /// <summary>
        /// 将array转成新的MRectR类型
        /// </summary>
        /// <param name="array"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        private static CmImageModel.MRectR ConvertMPointArray2MRectR(CmImageModel.MPointArray array, float angle)
        {
            // Copies the four X/Y pairs of the flat native structure into an MRectR, keeping
            // corner order 0 to 3 and attaching the angle reported by the SDK.
            CmImageModel.MRectR rectR = new CmImageModel.MRectR();
            rectR.Points = new CmImageModel.MPoint[4];
            rectR.Points[0] = new CmImageModel.MPoint() { X = array.X0, Y = array.Y0 };
            rectR.Points[1] = new CmImageModel.MPoint() { X = array.X1, Y = array.Y1 };
            rectR.Points[2] = new CmImageModel.MPoint() { X = array.X2, Y = array.Y2 };
            rectR.Points[3] = new CmImageModel.MPoint() { X = array.X3, Y = array.Y3 };
            rectR.Angle = angle;
            return rectR;
        }

        internal static List<CmImageModel.MRectR> DetectRectByIntPtr(IntPtr imageSrc, bool isSingleCut, System.Drawing.Size picSize,int mode)
        {
            // A zero image handle yields an empty list before any unmanaged memory is allocated.
            List<CmImageModel.MRectR> result = new List<CmImageModel.MRectR>();
            if (imageSrc == IntPtr.Zero)
            {
                return result;
            }

            CmImageModel.MPointArray array = new CmImageModel.MPointArray();
            // This buffer receives the corners from mcvDetectRect; it is allocated in multi mode
            // too and freed at the end either way.
            IntPtr arrayPointer = ConvertMPointArray2IntPtr(array);
            float anglexOut = 0;
            /*points的区域*/
            CmImageModel.MRectR DesRectR = new CmImageModel.MRectR();
            DesRectR.Points = CmImageHelper.ConvertInts2MPoints(0, 0, 0, 0, 0, 0, 0, 0);
            IntPtr imgRectInPtr = CmImageHelper.ConvertMRectR2IntPtr(DesRectR);

            if (isSingleCut)
            {
                // anglexOut is filled by reference alongside the corner buffer.
                CmImageSDKHelper.mcvDetectRect(imageSrc, ref anglexOut, arrayPointer, imgRectInPtr);
                // Reads the native corners back into array after the call so
                // ConvertMPointArray2MRectR sees the detected values; single mode always adds
                // exactly one rectangle.
                Marshal.PtrToStructure(arrayPointer, array);
                CmImageModel.MRectR tempResult = ConvertMPointArray2MRectR(array, anglexOut);
                result.Add(tempResult);
            }
            else
            {
                // The SDK writes its result as comma-separated integers into this 1024-character
                // buffer and returns the rectangle count num.
                StringBuilder region = new StringBuilder(1024);
                int num = CmImageSDKHelper.mcvDetectRectMulti2(imageSrc,
                           region, imgRectInPtr);


                string strResult = region.ToString();
                string[] strs = strResult.Split(',');
                // Each rectangle has four points and each point two numbers, so 8 × num integers
                // are read in X,Y pairs; for example num = 2 reads strs[0..15] into points[0..7].
                CmImageModel.MPoint[] points = new CmImageModel.MPoint[num * 4];
                int param = 0;
                for (int i = 0; i < num * 4; i++)
                {
                    points[i] = new CmImageModel.MPoint(Convert.ToInt32(strs[param]), Convert.ToInt32(strs[param + 1]));
                    param = param + 2;
                }
                int index = 0;
                // Groups points four at a time: rectangle 0 takes points 0 to 3, rectangle 1 takes
                // 4 to 7. Angle is set to 0 because the multi call has no angle output.
                for (int i = 0; i < num; i++)
                {
                    result.Add(new CmImageModel.MRectR()
                    {
                        Points = new CmImageModel.MPoint[]{
                            points[index],points[index+1],points[index+2],points[index+3]
                        },
                        Angle = 0
                    });
                    index = index + 4;
                }
            }

            // The MRectR results hold managed copies, so nothing refers to these unmanaged blocks
            // after they are freed here.
            Marshal.FreeHGlobal(arrayPointer);
            Marshal.FreeHGlobal(imgRectInPtr);
            return result;
        }
    }
}
