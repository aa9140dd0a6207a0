/*
 * Holds mission definitions in three arrays chosen by a difficulty of 0, 1 or 2, and picks or
 * finds missions among them. The random pickers return indexes into the chosen array rather than
 * missions. GetRandomMission reads MissionManager's current three mission ids so that its pick
 * matches none of them.
 */
using UnityEngine;

public class MissionPool : ScriptableObject {

    // 0 = easy, 1 = medium, 2 = hard
    public MissionObject[] missionsEasy;
    public MissionObject[] missionsMedium;
    public MissionObject[] missionsHard;

    /// <summary>
    /// Returns three distinct indexes by redrawing until each one differs from those already taken.
    /// Random.Range with int bounds excludes the upper bound, so every index is valid. dif must be
    /// 0, 1 or 2, since any other value leaves MissionList null and the Length read throws. With
    /// two or fewer missions, the array comes back as {0, 0, 0}.
    /// </summary>
    public int[] Get3RandomMissions(int dif)
    {
        int[] ret = new int[3];

        MissionObject[] MissionList = null;
        switch (dif)
        {
            case 0:
                MissionList = missionsEasy;
                break;

            case 1:
                MissionList = missionsMedium;
                break;

            case 2:
                MissionList = missionsHard;
                break;
        }

        if (MissionList.Length > 2)
        {

            int rand = Random.Range(0, MissionList.Length);
            ret[0] = rand;

            // A slot is assigned only by a draw that passed the check, so a repeated draw leaves
            // it unchanged and the loop draws again.
            do
            {
                rand = Random.Range(0, MissionList.Length);
                if (rand != ret[0])
                    ret[1] = rand;
            }
            while (rand == ret[0]);

            do
            {
                rand = Random.Range(0, MissionList.Length);
                if (rand != ret[0] && rand != ret[1])
                    ret[2] = rand;
            }
            while (rand == ret[0] || rand == ret[1]);
        }

        return ret;
    }

    /// <summary>
    /// Redraws until the mission id at the index matches none of the three ids in
    /// MissionManager.missionData. The first draw is always replaced by the loop's draw. The search
    /// runs only with more than three missions, so a free one exists. Otherwise the method returns
    /// 0 without any check.
    /// </summary>
    public int GetRandomMission(int dif)
    {
        int ret = 0;
        MissionObject[] MissionList = null;
        switch (dif)
        {
            case 0:
                MissionList = missionsEasy;
                break;

            case 1:
                MissionList = missionsMedium;
                break;

            case 2:
                MissionList = missionsHard;
                break;
        }

        if(MissionList.Length > 3)
        {

            int rand = Random.Range(0, MissionList.Length);
            ret = rand;

            do
            {
                rand = Random.Range(0, MissionList.Length);
                ret = rand;
            }
            while (MissionList[rand].missionId == Singleton<MissionManager>.Instance.missionData[0].missionID ||
                     MissionList[rand].missionId == Singleton<MissionManager>.Instance.missionData[1].missionID ||
                    MissionList[rand].missionId == Singleton<MissionManager>.Instance.missionData[2].missionID);
        }
      

        return ret;
    }

    // Busca una misión con el id obtemido y devuelve todo el contenido de la misma
    public MissionObject GetMission(string missionID)
    {
        // Searches easy, then medium, then hard, and returns the first id match, so a duplicated
        // id resolves to the easiest list.
        for(int i = 0; i < missionsEasy.Length; i++)
        {
            if(missionID.Equals(missionsEasy[i].missionId))
            {
                return missionsEasy[i];
            }
        }

        for (int i = 0; i < missionsMedium.Length; i++)
        {
            if (missionID.Equals(missionsMedium[i].missionId))
            {
                return missionsMedium[i];
            }
        }

        for (int i = 0; i < missionsHard.Length; i++)
        {
            if (missionID.Equals(missionsHard[i].missionId))
            {
                return missionsHard[i];
            }
        }

        return null;
    }
}
