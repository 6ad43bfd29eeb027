/*
 * Flag values for identify actions, each tagged with a Name attribute.
 */
using System;

namespace Evritro.Printing.Ipp
{
    /// <summary>
    /// Display and Sound can combine, e.g. 0x0001 | 0x0002 gives 3.
    /// </summary>
    [Flags]
    public enum IppIdentifyActions
    {
        [Name("")]
        None = 0x0000,
        [Name("display")]
        Display = 0x0001,
        [Name("sound")]
        Sound = 0x0002
    }
}
