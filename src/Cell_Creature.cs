/// <summary>
/// Stores one Ability in a virtual property that derived cells override to refresh their visuals.
/// </summary>
public class Cell_Creature : Common_Init
{
    private Ability _UserCreature;
    public virtual Ability UserCreature
    {
        get
        {
            return this._UserCreature;
        }
        set
        {
            this._UserCreature = value;
        }
    }
}
