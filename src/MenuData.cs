/*
 * Saved menu state; trackedMenu starts at -1 until a value is stored.
 */
using System;

[Serializable]
public class MenuData {

    public int trackedMenu = -1;

}
