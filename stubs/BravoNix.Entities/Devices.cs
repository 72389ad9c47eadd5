// Stands in for SYMETRO's plug-in host contract (BravoNix.Entities.Devices).
using System;

namespace BravoNix.Entities
{
    /// <summary>
    /// The devices a message goes to. The plug-in names them EMail/Text, the Talvenia library email/sms.
    /// </summary>
    [Flags]
    public enum Devices
    {
        EMail = 1,
        Text = 2,
        EMailAndText = EMail | Text,
        email = EMail,
        sms = Text
    }
}
