/*
 * Row of the material list, showing a material's name and the place it comes from, both copied
 * from a MakeMaterialProp.
 */
using UnityEngine;
using Talnenia.Net;

public class EquipMakingElement : MonoBehaviour
{
    public EquipMakingElement()
    {
    }

    public UISprite m_MateriaIcon;
    public UILabel m_MateriaName;
    public UILabel m_MateriaPlace;

    /// <summary>
    /// Copies only the two text fields from p; the icon sprite is left as it is in the row's
    /// prefab.
    /// </summary>
    public void Init(MakeMaterialProp p)
    {
        m_MateriaName.text = p.name;
        m_MateriaPlace.text = p.fbName;
    }
}
