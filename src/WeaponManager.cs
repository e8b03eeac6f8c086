/*
 * Keeps one active weapon among the children of weaponHolder. Awake gathers every child into
 * weapons and deactivates them all. EquipWeapon then finds a child whose Weapon component has the
 * given weaponName, activates it, records it as currentWeapon and deactivates the rest. The Equip
 * shortcuts pass fixed names.
 */
using UnityEngine;
using System.Linq;

public class WeaponManager : MonoBehaviour
{
    public static WeaponManager Instance;
    public enum WeaponType
    {
        Sword,
        Bow
    }

    public int currentWeaponIndex = 0;
    int totalWeapons;
    public GameObject[] weapons;

    public GameObject weaponHolder;
    public Weapon currentWeapon;

    public void Awake()
    {
        totalWeapons = weaponHolder.transform.childCount;
        weapons = new GameObject[totalWeapons];
        // Children are taken in hierarchy order, and each one must carry a Weapon component for
        // the name lookup in EquipWeapon.
        weapons = weaponHolder.transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
        for (int i = 0; i < totalWeapons; i++)
        {
            if (weapons[i] != null)
            {
                weapons[i].SetActive(false);
            }
        }
    }

    public void EquipWeapon(string weaponName)
    {
        // Names are compared with exact, case-sensitive equality, and the first match wins if two
        // children share a name.
        GameObject weaponToEquip = weapons.FirstOrDefault(w => w.GetComponent<Weapon>().weaponName == weaponName);
        weaponToEquip.SetActive(true);
        currentWeapon = weaponToEquip.GetComponent<Weapon>();
        for (int i = 0; i < totalWeapons; i++)
        {
            if (weapons[i] != null && weapons[i] != weaponToEquip)
            {
                weapons[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// These string literals must match the weaponName on the children exactly.
    /// </summary>
    public void EquipSword()
    {
        EquipWeapon("Sword");
    }

    public void EquipBow()
    {
        EquipWeapon("Bow");
    }

    public void EquipStinger()
    {
        EquipWeapon("Stinger");
    }

    public void EquipRock()
    {
        EquipWeapon("Rock");
    }
}
