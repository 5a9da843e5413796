/*
 * Names four image file formats, and because JPG comes first its value is zero.
 */
using System;
namespace CmImageService.Enum
{
    public enum ImageFormatEnum
    {
        JPG,
        BMP,
        PNG,
        TIF
    }
}
