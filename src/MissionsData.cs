/*
 * Saved mission progress: only the count of missions achieved.
 */
using System;

[Serializable]
public class MissionsData {

    public int numMissionsAchieved;
}
