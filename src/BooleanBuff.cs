/*
 * A buff asset whose Inspector-set boolean is read through Value by BuffableBool.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New BooleanBuff", menuName = "Buffs/ BooleanBuff")]
public class BooleanBuff : Buff
{
    [SerializeField]
    private bool value;

    public bool Value { get => value; private set => this.value = value; }
}
