/*
 * Runs the lobby's master-server link. Start opens a TCP connection and polls it every 0.1
 * seconds. Outgoing messages are written as lines ending in CRLF, and each incoming line is split on
 * '#' into a numeric type and its fields. A type 1 OK swaps the name panel for the server list,
 * type 3 fills the list with connect buttons, and a type 2 OK flags NetworkStorage as server,
 * keeps it alive and loads the OpenWorld scene. If the connection fails, socketReady stays false
 * and every read and write does nothing.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Net.Sockets;
using UnityEngine.UI;

public class ServerMenuScript : MonoBehaviour {

    [SerializeField]
    private GameObject _connect;
    [SerializeField]
    private GameObject InputName;
    [SerializeField]
    private GameObject Content;
    [SerializeField]
    private GameObject MainPanel;


    private int NumberOfServers = 0;
    private bool socketReady;
    private TcpClient mySocket;
    private NetworkStream theStream;
    private StreamWriter theWriter;
    private StreamReader theReader;
    private String Host = "127.0.0.1";
    private Int32 Port = 27015;
    byte[] data = new byte[1024];   
    String receiveMsg = string.Empty;

    public void SendNetMessage(string s)
    {
        writeSocket(s);
    }

    public void AddNewServer(string name, string ip, int port)
    {
        GameObject newConnect = Instantiate(_connect);
        newConnect.transform.parent = Content.transform;
        // Buttons stack 40 units apart and are numbered from 1, so the third server sits at y -80
        // labelled "3) " plus its name.
        newConnect.transform.localPosition = Vector3.down * NumberOfServers * 40;

        NumberOfServers++;

        newConnect.GetComponent<ConnectButtonScript>().name = NumberOfServers + ") " + name;
        newConnect.GetComponent<ConnectButtonScript>().ip = ip;
        newConnect.GetComponent<ConnectButtonScript>().port = port;
        newConnect.GetComponent<ConnectButtonScript>().Setup();
    }

    public void SendName()
    {
        // Only names of 3 to 19 characters are sent, framed as "1#name#".
        if (InputName.GetComponent<InputField>().text != string.Empty && InputName.GetComponent<InputField>().text.Length >= 3 && InputName.GetComponent<InputField>().text.Length < 20)
            writeSocket("1#"+InputName.GetComponent<InputField>().text + "#");
    }

	// Use this for initialization
	void Start () 
    {
        setupSocket();
	}

    void Receiver(string s)
    {


    }

    public void setupSocket()
    {
        try
        {
            Security.PrefetchSocketPolicy(Host, Port);
            mySocket = new TcpClient(Host, Port);
            theStream = mySocket.GetStream();
            theWriter = new System.IO.StreamWriter(theStream);
            theReader = new System.IO.StreamReader(theStream);
            // One-millisecond timeouts make a read with nothing waiting fail almost at once
            // instead of holding up the frame.
            mySocket.ReceiveTimeout = 1;
            theStream.ReadTimeout = 1;
            socketReady = true;
            // Each successful call schedules another repeating receiveData, including reconnects
            // made from maintainConnection.
            InvokeRepeating("receiveData", 0.001f, 0.1f);
        }
        catch (Exception e)
        {
            Debug.Log("Socket error:" + e);
        }
    }
    public void writeSocket(string theLine)
    {
        if (!socketReady)
            return;
        theWriter.Write(theLine + "\r\n");
        theWriter.Flush();
    }
    public String readSocket()
    {
        if (!socketReady)
            return "";
        // Returns an empty string when no bytes are waiting, so callers can poll without waiting
        // on ReadLine when nothing has arrived.
        if (theStream.DataAvailable)
            return theReader.ReadLine();
        return "";
    }
    public void closeSocket()
    {
        if (!socketReady)
            return;
        theWriter.Close();
        theReader.Close();
        mySocket.Close();
        socketReady = false;
    }
    public void maintainConnection()
    {
        if (!theStream.CanRead)
        {
            setupSocket();
        }
    }
    public void receiveData()
    {
        if (!socketReady)
        {
            Debug.Log("connection not ready...");
            return;
        }
        if (mySocket.Available > 0)
        {
            Int32 bytes = 0;
            if (theStream.CanRead)
            {
                try
                {
                    // Each read of up to 1024 bytes is decoded as ASCII and added to receiveMsg;
                    // every line in it is handled as one message, and a part after the last line
                    // break waits for the next read. Parse errors thrown in CheckMessage land in
                    // the catch below.
                    bytes = theStream.Read(data, 0, data.Length);
                    receiveMsg += Encoding.ASCII.GetString(data, 0, bytes);
                    for (int end = receiveMsg.IndexOf('\n'); end >= 0; end = receiveMsg.IndexOf('\n'))
                    {
                        string msg = receiveMsg.Substring(0, end).TrimEnd('\r');
                        receiveMsg = receiveMsg.Substring(end + 1);
                        CheckMessage(msg);

                        Debug.Log("receive msg:  " + msg);
                    }
                }
                catch (Exception e)
                {
                    Debug.Log("Error in NetworkStream: " + e);
                }
            }
        }
    }

    private void CheckMessage(string s)
    {
        string[] text = s.Split('#');
        // After the count, entries are split on '&' and each has the form "name$ip$port"; at most
        // the stated count is read, and entries with fewer than three parts are skipped.
        if (text[0] == ("3") && text.Length > 1)//serverlist
        {
            int amount = Int32.Parse(text[1]);
            if (amount > 0 && text.Length > 2)
            {
                string[] serverlist = text[2].Split('&');
                Debug.Log(serverlist[0]);
                for (int a = 0; a < amount && a < serverlist.Length; a++)
                {
                    Debug.Log("HAPPEN?");

                    
                        string[] mserverlist = serverlist[a].Split('$');
                        if (mserverlist.Length < 3)
                            continue;
                        AddNewServer(mserverlist[0], mserverlist[1], int.Parse(mserverlist[2]));
                    
                }
            }
        }
        if (text[0] == ("1") && text.Length > 1)//server accepted name
        {
            if (text[1] == ("OK"))
            {
                MainPanel.transform.Find("NameMenu").transform.localPosition = Vector3.one * 3000;
                MainPanel.transform.Find("ServerList").transform.localPosition = Vector3.zero;
            }
        }

        if (text[0] == ("2") && text.Length > 1)//server accepted connection
        {
            if (text[1] == ("OK"))
            {
                GameObject storage = GameObject.Find("NetworkStorage");
                storage.GetComponent<NetStore>().isServer = true;
                // DontDestroyOnLoad keeps NetworkStorage and its NetStore alive into the OpenWorld
                // scene.
                DontDestroyOnLoad(storage);
                Application.LoadLevel("OpenWorld");
            }
        }
    }

}
