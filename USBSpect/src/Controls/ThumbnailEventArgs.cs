/*
 * Carries the GammaThumbnail an event refers to, fixed once at construction.
 */
using System;

namespace USBSpect.Controls
{
    public class ThumbnailEventArgs : EventArgs
    {
        public readonly GammaThumbnail Thumbnail;

        public ThumbnailEventArgs(GammaThumbnail thumbnail)
        {
            Thumbnail = thumbnail;
        }
    }
}
