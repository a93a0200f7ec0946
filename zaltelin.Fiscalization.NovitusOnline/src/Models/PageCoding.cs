namespace zaltelin.Fiscalization.NovitusOnline.Models
{
    /// <summary>
    /// Code page the printer is set to for texts.
    /// </summary>
    public enum PageCoding
    {
        Windows1250
    }
}
