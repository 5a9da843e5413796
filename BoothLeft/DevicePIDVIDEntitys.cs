/*
 * Describes, for XML serialization, a list of devices; each device pairs a set of VID/PID strings
 * with four flags that choose which views to show for it. XmlSerializer writes each entry of
 * Devices as a repeated DevicePIDVIDEntity element under the DevicePIDVIDEntitys root.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot("DevicePIDVIDEntitys")]
[System.Serializable]
public class DevicePIDVIDEntitys
{
    [XmlElement("DevicePIDVIDEntity")]
    public List<DevicePIDVIDEntity> Devices { get; set; }
}

[System.Serializable]
public class DevicePIDVIDEntity
{
    [XmlElement("VIDPIDEntity")]
    public VIDPIDEntity VIDPIDEntity { get; set; }

    [XmlElement("IsShowVisualizer")]
    public bool IsShowVisualizer { get; set; }

    [XmlElement("IsShowWhiteboard")]
    public bool IsShowWhiteboard { get; set; }
    /// <summary>
    /// This attribute binds to IsShowGeneralVisualizer below, even with the blank line between
    /// them.
    /// </summary>
    [XmlElement("IsShowGeneralVisualizer")]

    public bool IsShowGeneralVisualizer { get; set; }

    [XmlElement("IsShowUsbCamera")]
    public bool IsShowUsbCamera { get; set; }

}

[System.Serializable]
public class VIDPIDEntity
{
    [XmlElement("VIDPID")]
    public List<string> VIDPIDs { get; set; }
}
