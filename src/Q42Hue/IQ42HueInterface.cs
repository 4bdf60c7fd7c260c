/*
 * COM-visible contract, fixed by its Guid, that HueManager implements for callers.
 */
using System;
using System.Runtime.InteropServices;

namespace Q42Hue
{
    [Guid("078F970D-F465-4622-9D65-E24D9F3A5F9F")]
    public interface IQ42HueInterface
    {
        void SetRGB(int r, int g, int b);
        void Hello();
    }
}
