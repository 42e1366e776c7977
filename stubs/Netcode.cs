// Stand-in for Netcode for GameObjects (Unity.Netcode), Unity Transport (Unity.Netcode.Transports.UTP,
// Unity.Networking.Transport.Relay) and Unity.Collections: not Unity's. One process plays the host:
// an Rpc method runs where it is called, and a NetworkVariable holds the one value every client would see.
using System;
using System.Collections.Generic;
using Unity.Networking.Transport.Relay;
using Unity.Services.Relay.Models;
using UnityEngine;

namespace Unity.Collections
{
    public struct FixedString32Bytes
    {
        readonly string value;
        public FixedString32Bytes(string value) { this.value = value; }
        public static implicit operator FixedString32Bytes(string value) => new FixedString32Bytes(value);
        public override string ToString() => value ?? "";
    }
}

namespace Unity.Netcode
{
    public class ServerRpcAttribute : Attribute
    {
        public bool RequireOwnership = true;
    }

    public class ClientRpcAttribute : Attribute { }

    public struct ServerRpcParams
    {
        public ServerRpcReceiveParams Receive;
    }

    public struct ServerRpcReceiveParams
    {
        public ulong SenderClientId;
    }

    public class NetworkVariable<T>
    {
        public delegate void OnValueChangedDelegate(T previousValue, T newValue);
        public OnValueChangedDelegate OnValueChanged;
        T value;

        public NetworkVariable(T value = default) { this.value = value; }

        public T Value
        {
            get => value;
            set
            {
                T previous = this.value;
                this.value = value;
                if (!EqualityComparer<T>.Default.Equals(previous, value))
                {
                    OnValueChanged?.Invoke(previous, value);
                }
            }
        }
    }

    public struct NetworkListEvent<T> { }

    public class NetworkList<T>
    {
        public delegate void OnListChangedDelegate(NetworkListEvent<T> changeEvent);
        public event OnListChangedDelegate OnListChanged;
        readonly List<T> items = new List<T>();

        public int Count => items.Count;
        public T this[int index] => items[index];

        public void Add(T item)
        {
            items.Add(item);
            // The event carries no fields in this stub, whereas Netcode's NetworkListEvent reports
            // the change type, index and value.
            OnListChanged?.Invoke(new NetworkListEvent<T>());
        }

        public void Clear()
        {
            items.Clear();
            OnListChanged?.Invoke(new NetworkListEvent<T>());
        }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        internal bool spawned;
        public ulong OwnerClientId { get; private set; }
        public NetworkManager NetworkManager => NetworkManager.Singleton;
        public bool IsServer => NetworkManager != null && NetworkManager.IsServer;
        public bool IsOwner => spawned && OwnerClientId == NetworkManager.LocalClientId;

        public virtual void OnNetworkSpawn() { }

        internal void Spawn(ulong ownerClientId)
        {
            spawned = true;
            OwnerClientId = ownerClientId;
            OnNetworkSpawn();
        }
    }

    public class NetworkSceneManager
    {
        // A network load: the new scene's NetworkBehaviours are spawned after sceneLoaded.
        public void LoadScene(string sceneName, UnityEngine.SceneManagement.LoadSceneMode loadSceneMode)
        {
            // The load mode is ignored and nothing is returned here; Netcode's
            // NetworkSceneManager.LoadScene honours additive loads and returns a status.
            UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
        }
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager Singleton;
        public GameObject PlayerPrefab;
        public ulong LocalClientId { get; private set; }
        public bool IsListening { get; private set; }
        public bool IsServer { get; private set; }
        public NetworkSceneManager SceneManager { get; } = new NetworkSceneManager();
        ulong nextClientId;

        void Awake()
        {
            Singleton = this;
            DontDestroyOnLoad(gameObject);
        }

        public bool StartHost()
        {
            IsServer = true;
            return Connect(0);
        }

        /// <summary>
        /// Needs no host here: it takes client id 1 and spawns its player and the scene objects at
        /// once, whereas Netcode's StartClient first connects to a server over the transport.
        /// </summary>
        public bool StartClient() => Connect(1);

        // The host's part of a remote client joining: its player object, under the next client id.
        public GameObject ConnectRemoteClient() => SpawnPlayer(nextClientId++);

        bool Connect(ulong clientId)
        {
            IsListening = true;
            LocalClientId = clientId;
            nextClientId = clientId + 1;
            SpawnPlayer(clientId);
            SpawnSceneObjects();
            return true;
        }

        GameObject SpawnPlayer(ulong clientId)
        {
            GameObject player = Instantiate(PlayerPrefab);
            DontDestroyOnLoad(player);
            foreach (NetworkBehaviour behaviour in player.GetComponents<NetworkBehaviour>())
            {
                behaviour.Spawn(clientId);
            }
            return player;
        }

        internal void SpawnSceneObjects()
        {
            foreach (NetworkBehaviour behaviour in Engine.Components<NetworkBehaviour>(true))
            {
                if (!behaviour.spawned)
                {
                    behaviour.Spawn(0);
                }
            }
        }
    }
}

namespace Unity.Networking.Transport.Relay
{
    public struct RelayServerData
    {
        public readonly Guid AllocationId;
        public readonly string ConnectionType;

        public RelayServerData(Allocation allocation, string connectionType)
        {
            AllocationId = allocation.AllocationId;
            ConnectionType = connectionType;
        }
    }
}

namespace Unity.Netcode.Transports.UTP
{
    public class UnityTransport : Component
    {
        public RelayServerData relayServerData;
        /// <summary>
        /// Only stores the data in this stub; Unity Transport uses it to connect through the relay.
        /// </summary>
        public void SetRelayServerData(RelayServerData serverData) => relayServerData = serverData;
    }
}
