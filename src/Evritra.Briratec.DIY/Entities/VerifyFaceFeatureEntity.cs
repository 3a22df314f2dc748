using System;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// The branch and the two photos of a face-feature condition.
    /// </summary>
    [Serializable]
    public class VerifyFaceFeatureEntity : VerifyIsSamePersonEntity
    {
    }
}
