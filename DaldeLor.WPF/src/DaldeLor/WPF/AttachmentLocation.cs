/*
 * Where an item goes: as an attachment or inline.
 */
namespace DaldeLor.WPF
{
    public enum AttachmentLocation
    {
        Attachment,
        Inline
    }
}
