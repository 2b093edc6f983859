/// <summary>
/// Material of a tower part; picks its health and hit particles.
/// </summary>
public enum GameMaterials
{
    Wood,
    Stone,
    Metal
}
