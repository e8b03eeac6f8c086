/*
 * Hero subclass that adds nothing to the shared Hero behaviour.
 */
using UnityEngine;

public class Hero1 : Hero
{
}
