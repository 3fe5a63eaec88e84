using System;

// ReSharper disable CheckNamespace

namespace JetBrains.Annotations
{
    [Flags]
    internal enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default and Itself share the value 1, so WithMembers equals 3.
        /// </summary>
        Default = 1,
        Itself = 1,
        Members = 2,
        WithMembers = Itself | Members
    }

    [Flags]
    internal enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default combines 1, 2 and 4, giving 7.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8
    }
}
