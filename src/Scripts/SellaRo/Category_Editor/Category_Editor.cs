/*
 * Asset holding a card category's icon, tint color and icon size.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(menuName = "Data/Category")]
public class Category_Editor : ScriptableObject
{
    public Sprite icon;
    public Color cardColor;
    public Vector2 newSize;
}
