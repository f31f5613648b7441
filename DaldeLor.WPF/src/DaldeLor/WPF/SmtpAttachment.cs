using App.Core;
using System;

namespace DaldeLor.WPF
{
    /// <summary>
    /// Represents an attachment for an email and all the settings involved with that attachment.
    /// </summary>
    public sealed class SmtpAttachment
    {
        /// <summary>
        /// These static tallies are shared by all instances. They rise on every Location set and
        /// never fall, so setting the location twice counts that attachment twice.
        /// </summary>
        internal static int InlineCount;

        internal static int AttachmentCount;

        internal AttachmentLocation attachmentLocation;

        public string FileName;

        public string ContentType;

        /// <summary>
        /// Gets or sets the attachment handling of this instance.
        /// </summary>
        public AttachmentLocation Location
        {
            get
            {
                return attachmentLocation;
            }
            set
            {
                // Only Attachment and Inline are accepted. Any other value throws before the field
                // is assigned, so the previous location is kept.
                if (value == AttachmentLocation.Attachment)
                {
                    AttachmentCount++;
                }
                else if (value == AttachmentLocation.Inline)
                {
                    InlineCount++;
                }
                else
                {
                    throw new Exception(StringLookup.GetString(22));
                }
                attachmentLocation = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of SmtpAttachment.
        /// </summary>
        public SmtpAttachment()
        {
        }

        /// <summary>
        /// Initializes a new instance of SmtpAttachment.
        /// </summary>
        public SmtpAttachment(string fileName, string contentType, AttachmentLocation location)
        {
            FileName = fileName;
            ContentType = contentType;
            // This goes through the property so the value is validated and counted. The
            // parameterless constructor skips both and leaves the default location.
            Location = location;
        }

        /// <summary>
        /// Initializes a new instance of SmtpAttachment.
        /// </summary>
        public SmtpAttachment(string filename) : this(filename, StringLookup.GetString(57), AttachmentLocation.Attachment)
        {
        }

        /// <summary>
        /// Returns the FileName of this instance.
        /// </summary>
        public override string ToString()
        {
            return FileName;
        }
    }
}
