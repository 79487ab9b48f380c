/*
 * Bundles one UDP listener's receive thread, endpoint, UdpClient and port number as settable
 * properties, and closes the client on Dispose or finalization. Nothing here starts the thread or
 * opens the socket; callers assign those.
 */
using BRAVEBEX.Enterprise.Common.BaseServerComponent;
using System.Threading;

using System.Net;
using System.Net.Sockets;
using BRAVEBEX.Enterprise.Fenlemex.Common.Objects;
using LanneDex.CrossFire.Common.Core;
using BRAVEBEX.Intrusion.Common.IjournalProxy;

using LanneDex.CrossFire.Common.DataServiceLayer;
using Fenlemex.Common.Definitions;

using System.Xml.Schema;

namespace Fenlemex.Common.Server.Component
{
	#region UDPState Class
	public class UDPState
	{
		Thread _udpReceiveThread;	
		IPEndPoint _ipEndPoint;		

		UdpClient _udpClient;
		
		int _portNumber;
		
		public UDPState()
		{
			
		}

		~UDPState()
		{
			// Lets the finalizer close the client when the object is collected without an explicit
			// Dispose.
			Dispose();
		}

		public void Dispose()
		{
			if(_ipEndPoint != null)
			{
				_ipEndPoint = null;
			}
			if(_udpClient != null)
			{
				_udpClient.Close();
				// Nulling after Close makes a later Dispose, such as the finalizer's, skip the
				// close.
				_udpClient = null;
			}
		}

		public Thread UDPReceiveThread 
		{
			get
			{
				return _udpReceiveThread; 
			}
			set
			{
				_udpReceiveThread = value; 
			}
		}
		
		public IPEndPoint IPEndPoint 
		{
			get
			{
				return _ipEndPoint; 
			}
			set
			{
				_ipEndPoint = value; 
			}
		}
		
		public UdpClient UdpClient 
		{
			get
			{
				return _udpClient; 
			}
			set
			{
				_udpClient = value; 
			}
		}
		
		public int PortNumber 
		{
			get
			{
				return _portNumber; 
			}
			set
			{
				_portNumber = value; 
			}
		}
	}
	#endregion UDPState Class
}
