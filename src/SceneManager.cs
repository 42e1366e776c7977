/*
 * Drives a networked flow of scenes with a fade between them. When spawned, the object survives
 * scene changes, subscribes to scene loads and links itself to the canvas FadeInOut, and only the
 * server gets the game start button and join code. Start buttons invoke StartFadeOutClientRpc on
 * clients, which fades only from PlayerConnection, or from MapChoice once the map number is not 0.
 * After each load, OnSceneLoad rebinds the fade panel and, in MapChoice, the map manager whose
 * chosen number DungeonStartClientRpc uses to pick the next scene.
 */
using UnityEngine;
using Unity.Netcode;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class SceneManager : NetworkBehaviour
{
    Button button;
    GameObject joinCodeTextObj;

    private MapManager mapManager;

    /// <summary>
    /// Stops a repeated spawn on the server from adding the click listener a second time, which
    /// would send the RPC twice per click.
    /// </summary>
    public bool gameStartButtonInitialized = false;


    private FadeInOut fadeInOut;

    public override void OnNetworkSpawn()
    {
        // Keeps this object, and its sceneLoaded subscription, alive across the Single-mode loads
        // below.
        DontDestroyOnLoad(this.gameObject);
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoad;

        fadeInOut = GameObject.Find("Canvas").transform.Find("FadeInOut").GetComponent<FadeInOut>();
        fadeInOut.sceneManager = this;


        if (IsServer && gameStartButtonInitialized == false)
        {
            button = GameObject.Find("Canvas").transform.Find("GameStartButton").GetComponent<Button>();
            button.gameObject.SetActive(true);
            button.onClick.AddListener(StartFadeOutClientRpc);
            gameStartButtonInitialized = true;

            joinCodeTextObj = GameObject.Find("Canvas").transform.Find("JoinCodeText").gameObject;
            joinCodeTextObj.SetActive(true);
        }
    }

    private void OnSceneLoad(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "MapChoice")
        {
            mapManager = GameObject.Find("MapManager").transform.GetComponent<MapManager>();
            if (IsServer)
            {
                button = GameObject.Find("Canvas").transform.Find("MainMap/DungeonStartButton").GetComponent<Button>();
                button.gameObject.SetActive(true);
                button.onClick.AddListener(StartFadeOutClientRpc);
            }
        }
        // Each load brings a new canvas, so the fade panel is looked up again and handed a back
        // reference to this object.
        fadeInOut = GameObject.Find("Canvas").transform.Find("FadeInOut").GetComponent<FadeInOut>();
        fadeInOut.sceneManager = this;
        fadeInOut.gameObject.SetActive(true);

    }

    [ClientRpc]
    public void TempClientRpc()
    {
        GameObject.Find("PlayerOwnUI").GetComponent<PlayerOwnUIManager>().AddDontDestroy();
        NetworkManager.SceneManager.LoadScene("MapChoice", LoadSceneMode.Single);
    }

    [ClientRpc]
    public void DungeonStartClientRpc()
    {
        var scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
        if (scene.name != "PlayerConnection")
        {
            GameObject.Find("PlayerOwnUI").GetComponent<PlayerOwnUIManager>().AddDontDestroy();
        }

        // mapManager is set only after MapChoice has loaded, so before that MapChoice is loaded.
        if (mapManager == null)
        {
            NetworkManager.SceneManager.LoadScene("MapChoice", LoadSceneMode.Single);
            return;
        }

        // The map number picks the scene: 0 reloads MapChoice, 1 loads VillageMap, 2 loads
        // SampleScene, and any other value loads nothing.
        switch (mapManager.currentChoiceMapNum)
        {
            case 0:
                NetworkManager.SceneManager.LoadScene("MapChoice", LoadSceneMode.Single);
                break;
            case 1:
                NetworkManager.SceneManager.LoadScene("VillageMap", LoadSceneMode.Single);
                break;
            case 2:
                NetworkManager.SceneManager.LoadScene("SampleScene", LoadSceneMode.Single);
                break;
        }
    }

    [ClientRpc]
    public void StartFadeOutClientRpc()
    {
        string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        if (sceneName == "PlayerConnection")
        {
            fadeInOut.StartFadeOut(true);
        }
        else if (sceneName == "MapChoice")
        {
            // With map number 0, the button starts no fade.
            if (mapManager.currentChoiceMapNum != 0) {
                fadeInOut.StartFadeOut(true);
            }
        }
    }
}
