// Stand-in for the ASC SDK's ASCSDKInterface (level and booster analytics): logs each call and sends nothing.
public class ASCSDKInterface
{
    private static ASCSDKInterface m_Instance;

    public static ASCSDKInterface Instance
    {
        get
        {
            if (m_Instance == null) m_Instance = new ASCSDKInterface();
            return m_Instance;
        }
    }

    public void StartLevel(string level)
    {
        UnityEngine.Debug.Log("ASCSDKInterface.StartLevel " + level);
    }

    public void FinishLevel(string level)
    {
        UnityEngine.Debug.Log("ASCSDKInterface.FinishLevel " + level);
    }

    public void FailLevel(string level)
    {
        UnityEngine.Debug.Log("ASCSDKInterface.FailLevel " + level);
    }

    public void UserUseBoosterInfo(string booster, int count, int price)
    {
        UnityEngine.Debug.Log("ASCSDKInterface.UserUseBoosterInfo " + booster + " " + count + " " + price);
    }
}
