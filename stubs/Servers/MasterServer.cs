/*
 * Master-server stand-in: the lobby's TCP server. One line a request, one line an answer:
 *   1#name#  ->  1#OK# for a name of 3 to 19 characters that no other connection holds, else 1#NO#
 *   3#       ->  3#N#name$ip$port&... with the game servers announced to it
 *   2#       ->  2#OK# (this connection hosts)
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class MasterServer
{
	private readonly TcpListener listener;
	private readonly Dictionary<TcpClient, string> names = new Dictionary<TcpClient, string>();
	private readonly List<string> servers = new List<string>();

	public MasterServer(string ip, int port)
	{
		listener = new TcpListener(IPAddress.Parse(ip), port);
	}

	public void Start()
	{
		listener.Start();
		new Thread(() =>
		{
			while (true)
			{
				TcpClient client;
				try { client = listener.AcceptTcpClient(); } catch (Exception) { return; }
				new Thread(() => Serve(client)) { IsBackground = true }.Start();
			}
		}) { IsBackground = true }.Start();
	}

	public void Stop() { listener.Stop(); }

	public void Announce(string name, string ip, int port)
	{
		lock (servers) servers.Add(name + "$" + ip + "$" + port);
	}

	private void Serve(TcpClient client)
	{
		try
		{
			var reader = new StreamReader(client.GetStream(), Encoding.ASCII);
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				string answer = Answer(client, line);
				if (answer == null) continue;
				byte[] bytes = Encoding.ASCII.GetBytes(answer + "\r\n");
				client.GetStream().Write(bytes, 0, bytes.Length);
			}
		}
		catch (IOException) { }
		finally
		{
			lock (names) names.Remove(client);
			client.Close();
		}
	}

	public string Answer(TcpClient client, string line)
	{
		string[] parts = line.Split('#');
		switch (parts[0])
		{
			case "1":
				string name = parts.Length > 1 ? parts[1] : "";
				lock (names)
				{
					bool free = name.Length >= 3 && name.Length < 20 && !names.Any(n => n.Key != client && n.Value == name);
					if (!free) return "1#NO#";
					names[client] = name;
					return "1#OK#";
				}
			case "3":
				lock (servers) return "3#" + servers.Count + "#" + string.Join("&", servers);
			case "2":
				return "2#OK#";
			default:
				return null;
		}
	}
}
