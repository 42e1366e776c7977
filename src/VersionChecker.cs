/*
 * Decides at startup whether multiplayer may be used. Start runs a coroutine that downloads a JSON
 * config and parses it into VersionData. It compares allowed_version with the built-in
 * gameVersion, then checks server_open. On a mismatch or a closed server, it hides the create and
 * join buttons and shows the reason.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

[System.Serializable]
public class VersionData
{
    public string allowed_version;
    public bool server_open;
    public int max_rooms;
}
public class VersionChecker : MonoBehaviour
{
    [SerializeField] string versionURL = "https://config.example/game-config/version.json";

    string gameVersion = "0.1.0";

    [SerializeField] Button CreateRoomButton;
    [SerializeField] Button JoinRoomButton;

    [SerializeField] TextMeshProUGUI disableCauseText;

    void Start()
    {
        StartCoroutine(CheckVersion());
    }

    IEnumerator CheckVersion()
    {
        UnityWebRequest request = UnityWebRequest.Get(versionURL);
        yield return request.SendWebRequest();

        // A failed request only logs, so both buttons stay enabled.
        if (request.result != UnityWebRequest.Result.Success)
        {
            Debug.Log("버전 확인 실패");
            
        }
        else
        {
            string json = request.downloadHandler.text;
            VersionData data = JsonUtility.FromJson<VersionData>(json);
            // This is an exact string comparison, so "0.1.0" and "0.1" count as different
            // versions.
            if (data.allowed_version != gameVersion)
            {
                Debug.Log("버전 불일치 → 멀티 차단");
                DisableMultiplayer(0);
            }
            else if (!data.server_open)
            {
                Debug.Log("서버 점검 중 → 멀티 차단");
                DisableMultiplayer(1);
            }
            else
            {
                Debug.Log("버전 확인 완료");
            }
        }
    }

    void DisableMultiplayer(int disableCause)
    {
        CreateRoomButton.gameObject.SetActive(false);
        JoinRoomButton.gameObject.SetActive(false);
        disableCauseText.gameObject.SetActive(true);
        // A cause of 0 shows the version text and 1 shows the maintenance text. Other values show
        // the text object unchanged and only log.
        switch (disableCause)
        {
            case 0:
                disableCauseText.text = "버전 불일치 접속 차단";
                break;
            case 1:
                disableCauseText.text = "서버 점검중 접속 차단";
                break;
            default:
                Debug.Log("멀티플레이 접속 차단");
                break;

        }
    }
}
