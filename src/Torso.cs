/// <summary>
/// Holds torso health and armor maxima and their regeneration rates.
/// </summary>
public class Torso : BodyPart
{
    public int maxHealth, maxArmor;
    public float healthRegen, armorRegen;
}
