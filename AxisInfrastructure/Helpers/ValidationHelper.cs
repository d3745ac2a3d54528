/*
 * Carries an invalid-property state and an index. IsValid is true only when the state is AllValid,
 * and the index plays no part in it.
 */
using AxisInfrastructure.Enums;

namespace AxisInfrastructure.Helpers;

public struct ValidationHelper
{
    public ValidationHelper(EInvalidPropertyStates invalidProperty, int invalidIndex)
    {
        InvalidProperty = invalidProperty;
        InvalidIndex = invalidIndex;
    }

    public bool IsValid => InvalidProperty == EInvalidPropertyStates.AllValid;

    public EInvalidPropertyStates InvalidProperty { get; private set; }

    public int InvalidIndex { get; private set; }
}
