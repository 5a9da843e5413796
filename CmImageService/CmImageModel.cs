/*
 * Declares the data layouts shared with native image-processing code, so that managed and native
 * code read the same bytes. Every field is a 32-bit integer, a float or a fixed-size inline array
 * of these. The structs keep their fields in declaration order, so the size of each layout follows
 * directly from its fields. Larger layouts nest smaller ones: MRectR holds four MPoint values and
 * MRectRArray holds a hundred MRectR values, while MImage carries an unmanaged pointer that the
 * code leaves to be handled by hand.
 */
using System;
using System.Runtime.InteropServices;

namespace CmImageService
{
    /// <summary>
    /// 图像处理服务返回的数据结构
    /// </summary>
    class CmImageModel
    {
        public CmImageModel() { }

        /// <summary>
        /// As a class this is a reference type, and sequential layout keeps its eight integers,
        /// four X/Y pairs, in declaration order as 32 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class MPointArray
        {
            [MarshalAs(UnmanagedType.I4)]
            public int X0 = 0;
            [MarshalAs(UnmanagedType.I4)]
            public int Y0 = 0;
            [MarshalAs(UnmanagedType.I4)]
            public int X1 = 0;
            [MarshalAs(UnmanagedType.I4)]
            public int Y1 = 0;
            [MarshalAs(UnmanagedType.I4)]
            public int X2 = 0;
            [MarshalAs(UnmanagedType.I4)]
            public int Y2 = 0;
            [MarshalAs(UnmanagedType.I4)]
            public int X3 = 0;
            [MarshalAs(UnmanagedType.I4)]
            public int Y3 = 0;
        }

        public struct MPoint
        {
            [MarshalAs(UnmanagedType.I4)]
            public int X;
            [MarshalAs(UnmanagedType.I4)]
            public int Y;

            public MPoint(int x, int y)
            {
                this.X = x;
                this.Y = y;
            }
        }

        public struct MRect
        {
            [MarshalAs(UnmanagedType.I4)]
            public int m_nLeft;
            [MarshalAs(UnmanagedType.I4)]
            public int m_nTop;
            [MarshalAs(UnmanagedType.I4)]
            public int m_nRight;
            [MarshalAs(UnmanagedType.I4)]
            public int m_nBottom;

            public MRect(int left, int top, int right, int bottom)
            {
                m_nLeft = left;
                m_nTop = top;
                m_nRight = right;
                m_nBottom = bottom;
            }
        }

        public struct MColor
        {
            [MarshalAs(UnmanagedType.I4)]
            public int m_nR;
            [MarshalAs(UnmanagedType.I4)]
            public int m_nG;
            [MarshalAs(UnmanagedType.I4)]
            public int m_nB;

            public MColor(int nR, int nG, int nB)
            {
                m_nR = nR;
                m_nG = nG;
                m_nB = nB;
            }
        }

        /// <summary>
        /// Each point array is embedded inline, so the native layout takes 2×5000×8 + 2×30×8 + 4×4
        /// = 80496 bytes, and any array that is set must hold at least its SizeConst count of
        /// elements when it is marshaled to native memory.
        /// </summary>
        public struct MBookInfo
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5000)]
            public MPoint[] Top;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5000)]
            public MPoint[] Bottom;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
            public MPoint[] ControlTop;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
            public MPoint[] ControlBottom;

            [MarshalAs(UnmanagedType.I4)]
            public int TopCount;
            [MarshalAs(UnmanagedType.I4)]
            public int TopControlCount;
            [MarshalAs(UnmanagedType.I4)]
            public int BottomCount;
            [MarshalAs(UnmanagedType.I4)]
            public int BottomControlCount;
        }

        /// <summary>
        /// 图像结构
        /// </summary>
        public struct MImage
        {
            [MarshalAs(UnmanagedType.I4)]
            public int Width;
            [MarshalAs(UnmanagedType.I4)]
            public int Height;
            [MarshalAs(UnmanagedType.I4)]
            public int Channel;
            [MarshalAs(UnmanagedType.I4)]
            public int WidthStep;

            //手动封装，无法自动封装
            public IntPtr Data;

            /// <summary>
            /// This field has no MarshalAs attribute, but a C# int still marshals as a 4-byte
            /// integer, so it sits between Data and xDPI in the native layout.
            /// </summary>
            public int dataIndex;
            [MarshalAs(UnmanagedType.I4)]
            public int xDPI;
            [MarshalAs(UnmanagedType.I4)]
            public int yDPI;
        }

        /// <summary>
        /// 旋转的矩形表示
        /// </summary>
        public struct MRectR
        {
            /// <summary>
            /// The four corners are stored inline, so one MRectR takes 4×8 + 4 = 36 bytes.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.Struct)]
            public MPoint[] Points;
            [MarshalAs(UnmanagedType.R4)]
            public float Angle;
        }

        public struct MRectRArray
        { 
            /// <summary>
            /// A hundred MRectR values stored inline take 100×36 = 3600 bytes, followed by the
            /// 4-byte m_nCount.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100, ArraySubType = UnmanagedType.Struct)]
            public MRectR[] m_rectR;
            public int m_nCount;
        }
    }
}
