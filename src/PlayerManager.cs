/*
 * Keeps a networked list of player names ordered by client id and shows it on the slots under
 * ConnectionCheckUI. On network spawn, each instance subscribes to list changes and asks the
 * server to rebuild the list. The server clears the list, then adds each PlayerStat's name in
 * client id order. Every change event repaints the slots, so one rebuild with three players
 * repaints four times: once for the Clear and once per Add.
 */
using Unity.Netcode;
using UnityEngine;
using Debug = UnityEngine.Debug;
using UnityEngine.UI;
using TMPro;

public class PlayerManager : NetworkBehaviour
    {
        /// <summary>
        /// Each Start overwrites this, so it holds the last instance started.
        /// </summary>
        public static PlayerManager Instance;
        // 로딩화면에 연결된 플레이어의 상태확인 사진 넣기
        public NetworkList<Unity.Collections.FixedString32Bytes> connectionCheckUINameList = new NetworkList<Unity.Collections.FixedString32Bytes>();
        private GameObject connectionCheckUI; 
        [SerializeField] private Sprite checkActiveSprite;
        [SerializeField] private Sprite checkInactiveSprite;
        
        private void Start()
        {
            // 실행 시 LoadingUI 연결
            connectionCheckUI = GameObject.Find("Canvas").transform.Find("ConnectionCheckUI").gameObject;
            
            Instance = this;

            DontDestroyOnLoad(this.gameObject);
        }

        public override void OnNetworkSpawn()
        {
            connectionCheckUINameList.OnListChanged += OnConnectionNameListChanged;
            // 접속할때마다 서버일경우 방에 접속한 모든 사람들의 정보 갱신
            NewPlayerConnectionServerRpc();
        }
        
        // 배틀씬에 돌입했을때 서버에 최신화된 정보를 LoadingUI에 띄우는 ServerRpc
        [ServerRpc(RequireOwnership = false)]
        private void NewPlayerConnectionServerRpc()
        {
            // 클리어하고 다른 클라이언트 정보 불러옴
            connectionCheckUINameList.Clear();
            
            // 들어온 순서가 아닌 시간에 맞춰 다 갱신되기 때문
            var allStats = GameObject.FindObjectsByType<PlayerStat>(FindObjectsSortMode.None);
            // Sorting by client id keeps slot order stable whatever order FindObjectsByType
            // returns; for example, ids 2,0,1 become 0,1,2.
            System.Array.Sort(allStats, (a, b) => a.OwnerClientId.CompareTo(b.OwnerClientId));
            foreach (PlayerStat playerStat in allStats)
            {
                connectionCheckUINameList.Add(playerStat.playerName.Value);
            }
        }

        private void OnConnectionNameListChanged(NetworkListEvent<Unity.Collections.FixedString32Bytes> changeEvent)
        {
            // The UI is looked up again when the field is null, so the handler does not rely on
            // Start having set it.
            if (connectionCheckUI == null)
            {
                connectionCheckUI = GameObject.Find("Canvas").transform.Find("ConnectionCheckUI").gameObject;
            }

            // The event details are ignored; each slot is redrawn from the full list. Slot i gets
            // name i with the active sprite, or "-" with the inactive sprite when i is at or
            // beyond the count.
            int count = connectionCheckUINameList.Count;

            for (int i = 0; i < connectionCheckUI.transform.childCount; i++)
            {
                // 닉네임이 있으면 보여주고 이미지도 변경 아니면 '-'로 표시
                connectionCheckUI.transform.GetChild(i).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = 
                    i < count ? connectionCheckUINameList[i].ToString() : "-";
                connectionCheckUI.transform.GetChild(i).GetComponent<Image>().sprite = i < count ? checkActiveSprite : checkInactiveSprite;
            }
        }
    }
