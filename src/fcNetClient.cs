/*
 * Keeps one TCP connection to a server and turns its byte stream into whole packets for the game
 * loop. Open resolves the host, and Connect starts an asynchronous connect whose callback opens
 * the stream and starts a chain of reads. Each ReadCallback appends bytes to _receive_queue, cuts
 * out every complete frame, queues it under _lock_result and starts the next read. Dispatch is
 * polled each frame: it runs the connect timeout and hands queued frames to the message manager on
 * the calling thread. Errors from any step end in NetClose, which records a close type that the
 * owner reads later.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
//------------------------------------------------------
//------------------------------------------------------
public class fcNetClient
{
    /// <summary>
    /// Requested receive buffer size; ConnectCallback sizes each connection's read buffer from the
    /// value the socket reports back.
    /// </summary>
    private const int buffSize = 8192;
    /// <summary>
    /// Bytes at the front of every frame: Send writes the total length as a ushort at offset 0 and
    /// a one-byte XOR key at offset 4, and ReadCallback needs at least this many queued bytes
    /// before it parses a header.
    /// </summary>
    public const int headerSize = 5;
    
    /// <summary>
    /// Bytes received but not yet cut into frames; a partial frame stays here across reads and is
    /// cleared when Connect starts a new connection.
    /// </summary>
    private fcByteStream _receive_queue = new fcByteStream();

    /// <summary>
    /// All addresses DNS returned; BeginConnect tries them, and isIPv6Network picks the socket
    /// family from them.
    /// </summary>
    private IPAddress[] _addresses;
    private int _port;

    private TcpClient _client_socket;

    private NetworkStream _network_stream;
    private byte[] _read_buffer;    // the current connection's, so a late read of an earlier one is told apart
    /// <summary>
    /// Reason for the last close, left for the owner to poll; None means nothing to report, and the
    /// owner resets it after handling.
    /// </summary>
    private fcE_NET_CLOSE_TYPE _net_close_type;
    private bool _is_connected;
    private fcE_NET_TYPE _net_type;

    /// <summary>
    /// True from Connect until ConnectCallback runs or NetClose is called; while it is true,
    /// Dispatch counts _connection_time down.
    /// </summary>
    private bool _check_conection_timeout;
    private float _connection_time;

    /// <summary>
    /// Complete frames handed from the read callbacks to Dispatch; both enqueue and drain take
    /// _lock_result.
    /// </summary>
    private Queue<fcNetReceiveResult> _result_queue = new Queue<fcNetReceiveResult>();
    private object _lock_result = new object();


    //------------------------------------------------------
    public fcNetClient(fcE_NET_TYPE type) { _net_type = type; }
    //------------------------------------------------------
    public fcE_NET_CLOSE_TYPE p_net_close_type
    {
        get { return _net_close_type; }
        set { _net_close_type = value; }
    }
    //------------------------------------------------------
    public int p_port { get { return _port; } }
    //------------------------------------------------------
    public bool p_is_connected { get { return _is_connected; } }
    public bool p_is_connecting { get { return _check_conection_timeout; } }
    //------------------------------------------------------
    //
    // * 클라이언트 소멸자
    //
    //------------------------------------------------------
    ~fcNetClient()
    {
        // Releases the socket and stream if the object is collected while still open, with no
        // close reason recorded.
        NetClose(fcE_NET_CLOSE_TYPE.None, string.Empty);
    }
    //------------------------------------------------------
    //
    // * 서버와 연결
    //
    //------------------------------------------------------
    public bool Open(string hostNameOrAddress, Int32 port)
    {
        // Drops any earlier connection first, which also resets its recorded close type to None.
        NetClose(fcE_NET_CLOSE_TYPE.None, string.Empty);

        _port = port;

        try
        {
            // Blocking DNS lookup; a failure records NetOpenError and returns false without trying
            // to connect.
            _addresses = Dns.GetHostAddresses(hostNameOrAddress);
        }
        catch (Exception ex)
        {
            NetClose(fcE_NET_CLOSE_TYPE.NetOpenError, ex.Message);
            return false;
        }

        // Returns true as soon as the connect has started; whether it succeeds is learned later
        // through ConnectCallback or the timeout.
        return Connect();
    }
    //------------------------------------------------------
    //
    // * Ipv6 대응 모바일 네트워크 확인
    //
    //------------------------------------------------------
    bool isIPv6Network()
    {
        // Returns true if any resolved address is IPv6, so a host with both kinds gets an IPv6
        // socket; with no addresses, the default TcpClient is used.
        if (_addresses == null || _addresses.Length == 0)
        {
            return false;
        }

        foreach (IPAddress addr in _addresses)
        {
            if (addr.AddressFamily == AddressFamily.InterNetworkV6)
            {
                return true;
            }
        }

        return false;
    }

    //------------------------------------------------------
    //
    // * 서버에 연결
    //
    //------------------------------------------------------
    bool Connect()
    {
        if (_client_socket != null)
            _client_socket.Close();

        if (_network_stream != null)
        {
            _network_stream.Close();
            _network_stream = null;
        }

        if (isIPv6Network() == true)
        {
            _client_socket = new TcpClient(AddressFamily.InterNetworkV6);
        }
        else
        {
            _client_socket = new TcpClient();
        }

        // Arms a ten-second budget that Dispatch decreases by each frame's delta time; at 60
        // frames per second it runs out after about 600 frames unless ConnectCallback clears the
        // flag.
        _check_conection_timeout = true;
        _connection_time = 10.0f;

        // Clears partial frame bytes from the previous connection so they cannot be joined to the
        // new stream's data.
        _receive_queue.Reset();
        _client_socket.BeginConnect(_addresses, _port, new AsyncCallback(ConnectCallback), null);
        return true;
    }
    //------------------------------------------------------
    //
    // * 강제 종료
    //
    //------------------------------------------------------
    public void NetClose(fcE_NET_CLOSE_TYPE net_close_type = fcE_NET_CLOSE_TYPE.None, string strErrorString = "")
    {
        _check_conection_timeout = false;
        _connection_time = 0.0f;
        
        // Marks the client disconnected before closing the stream, so read callbacks that fail
        // because of this close see p_is_connected false and do not record their own error over
        // the given type.
        _is_connected = false;
        try
        {
            if (_client_socket != null)
            {
                if (_network_stream != null)
                {
                    _network_stream.Close();
                    _network_stream = null;
                }

                _client_socket.Close();
                _client_socket = null;
            }
        }

        catch (Exception)
        {
        }

        // Frames not yet dispatched are dropped; the close type is written last and is what the
        // owner polls.
        _result_queue.Clear();
        _net_close_type = net_close_type;
    }

    //------------------------------------------------------
    //
    // * 서버에 패킷 전송하기
    //
    //------------------------------------------------------
    public void Send(byte[] packet)
    {
        // With no connection the packet is dropped and the loading indicator is hidden, so a
        // caller that showed it is not left waiting.
        if (p_is_connected == false)
        {
            fcUI_Loading_Indicator.GetInst().Hide();
            return;
        }

        if (_network_stream == null)
        {
            NetClose(fcE_NET_CLOSE_TYPE.SendNullStreamError, string.Empty);
            return;
        }

        // The packet array is changed in place: header fields are written into it and the body is
        // XORed, so it cannot be resent as is.
        Int32 body_size = packet.Length;

        // 패킷의 전체 크기
        byte[] body_buff = BitConverter.GetBytes((ushort)body_size);
        // Writes the total packet length into bytes 0 and 1; the ushort cast keeps only the low 16
        // bits.
        Array.Copy(body_buff, 0,packet,0,body_buff.Length);

        // 패킷 타입으로 난수 생성.
        System.Random rand = new System.Random();
        // Next(1, 255) gives a value from 1 to 254, so the key is never zero and the body is
        // always altered.
        byte byRandomNumber = System.Convert.ToByte(rand.Next(1, 255));
        byte[] randomNumberBuff = BitConverter.GetBytes((Int16)byRandomNumber);
        // Copies the first byte of the key's Int16 encoding into offset 4; on little-endian
        // platforms that byte is the key itself.
        Array.Copy(randomNumberBuff, 0,packet,4,1);

        // 패킷 타입 + 난수로 바디 암호화
        for (int i = fcNetClient.headerSize; i < body_size; i++)
        {
            // Example: a 20-byte packet with key 0x3C keeps bytes 0 to 4 as header, and bytes 5 to
            // 19 are each XORed with 0x3C; XORing again with the same key restores them.
            packet[i] = (byte)(packet[i] ^ byRandomNumber);
        }

        try
        {
            _network_stream.BeginWrite(packet, 0, packet.Length, new AsyncCallback(WriteCallback), null);
        }
        catch (ObjectDisposedException ex)
        {
            NetClose(fcE_NET_CLOSE_TYPE.NetSendDisposedError, ex.Message);
        }
        catch (Exception ex)
        {
            NetClose(fcE_NET_CLOSE_TYPE.NetSendError, ex.Message);
        }
    }
    //------------------------------------------------------
    //
    // * 패킷을 모두 전송했을 때 호출되는 함수
    //
    //------------------------------------------------------
    void WriteCallback(IAsyncResult result)
    {
        try
        {
            if (_network_stream == null)
                return;

            _network_stream.EndWrite(result);
        }
        catch (ObjectDisposedException ex)
        {
            NetClose(fcE_NET_CLOSE_TYPE.NetWriteCallbackDisposedError, ex.Message);
        }
        catch (Exception ex)
        {
            NetClose(fcE_NET_CLOSE_TYPE.NetWriteCallbackError, ex.Message);
        }
    }
    //------------------------------------------------------
    //
    // * 서버와 연결되었을 때 호출되는 함수
    //
    //------------------------------------------------------
    void ConnectCallback(IAsyncResult result)
    {
        // Cleared first so Dispatch cannot report a timeout for a connect that has already
        // finished, whether it succeeded or not.
        _check_conection_timeout = false;

        // NetClose may have run before this callback, for instance on timeout; the closed attempt
        // is then ignored.
        if (_client_socket == null)
            return;

        try
        {
            _client_socket.EndConnect(result);
        }
        catch (ObjectDisposedException)
        {
            // The socket was closed while connecting; the close that did it has already recorded
            // its type.
            return;
        }
        catch (Exception ex)
        {
            NetClose(fcE_NET_CLOSE_TYPE.NetConnectCallbackError, ex.Message);
            return;
        }
        _client_socket.ReceiveBufferSize = buffSize;
        _network_stream = _client_socket.GetStream();
        // Each connection gets a new buffer, which is passed as the read state; ReadCallback
        // compares the state against it.
        byte[] buff = _read_buffer = new byte[_client_socket.ReceiveBufferSize];
        _network_stream.BeginRead(buff, 0, buff.Length, new AsyncCallback(ReadCallback), buff);

        // Set only after the first read is started, so Send refuses packets until the stream
        // exists.
        _is_connected = true;
    }
    //------------------------------------------------------
    //
    // * 패킷을 읽었을 때 호출되는 함수
    //
    //------------------------------------------------------
    void ReadCallback(IAsyncResult result)
    {
        int read_bytes = 0;
        // Stale callbacks return here before touching _network_stream, which may now belong to a
        // newer connection.
        if (result.AsyncState != _read_buffer)
            return;
        try
        {
            if (_network_stream == null)
                return;

            read_bytes = _network_stream.EndRead(result);
        }
        catch (ObjectDisposedException)
        {
            return;
        }
        catch (Exception ex)
        {
            // A read still pending when the client closes the connection itself fails too.
            if (p_is_connected == true)
                NetClose(fcE_NET_CLOSE_TYPE.NetReadCallbackError, ex.Message);
            return;
        }

        // EndRead returns 0 when the peer has closed its side of the connection.
        if (read_bytes == 0)
        {
            if (p_is_connected == true)
                NetClose(fcE_NET_CLOSE_TYPE.NetReadCallbackReadValueZeror, string.Empty);
            return;
        }

        byte[] buff = result.AsyncState as byte[];
        try
        {
            // Appends the new bytes after any partial frame left from earlier reads, then loops to
            // cut out as many whole frames as are now queued.
            _receive_queue.Write(buff, read_bytes);

            while (true)
            {
                if (_receive_queue.p_size < (int)fcNetClient.headerSize)
                    break;

                byte[] size_data = new byte[(int)fcNetClient.headerSize];
                // Reads the header with the third argument true; RemoveRead runs only after the
                // full frame is read below.
                _receive_queue.Read(size_data, (int)fcNetClient.headerSize, true);

                fcPacketBase packet = new fcPacketBase();
                packet.Deserialize(size_data);

                // 완성된 패킷인지 확인.
                if (packet.body_size > _receive_queue.p_size)
                    break;

                // A frame is taken only when body_size does not exceed the queued byte count.
                // Example: with 30 bytes queued, body_size 20 yields a 20-byte frame, while
                // body_size 40 breaks the loop to wait for more data.
                byte[] byte_array = new byte[(int)packet.body_size];
                _receive_queue.Read(byte_array, (int)packet.body_size, false);
                _receive_queue.RemoveRead();

                fcNetReceiveResult result_data = new fcNetReceiveResult(packet.type, byte_array);
                // Read callbacks may run off the main thread, so the frame is handed to Dispatch
                // under the lock.
                lock(_lock_result) { _result_queue.Enqueue(result_data); }
            }
        }
        catch (Exception ex)
        {
            // Any exception while cutting frames closes the connection with a buffer error type
            // and stops the read chain.
            NetClose(fcE_NET_CLOSE_TYPE.NetReadCallbackReadBufferError, ex.Message);
            return;
        }
        
        // Reads the field once into a local, so a NetClose on another thread cannot null it
        // between the check and BeginRead.
        NetworkStream stream = _network_stream;
        if (stream == null)
            return;

        try
        {
            stream.BeginRead(buff, 0, buff.Length, new AsyncCallback(ReadCallback), buff);
        }
        catch (ObjectDisposedException)
        {
            return;
        }
        catch (Exception ex)
        {
            NetClose(fcE_NET_CLOSE_TYPE.NetReadCallbackError, ex.Message);
        }
    }
    //------------------------------------------------------
    public bool Dispatch()
    {
        // Counts the connect budget down by this frame's delta time; running out closes with
        // ConnectTimeOut, which the owner sees as a pending close.
        if (_check_conection_timeout == true)
        {
            _connection_time -= fcGlobalObject.p_GlobalObject.p_delta_time;
            if (_connection_time <= 0.0f)
            {
                NetClose(fcE_NET_CLOSE_TYPE.ConnectTimeOut, string.Empty);
                return true;
            }
        }

        if (_client_socket == null)
        {
            return true;
        }

        // Frames are moved out under the lock and processed after it is released, so read
        // callbacks are not held up while messages are built.
        List<fcNetReceiveResult> result_list = new List<fcNetReceiveResult>();

        lock(_lock_result)
        {
            while (_result_queue.Count > 0)
                result_list.Add(_result_queue.Dequeue());
        }

        if (result_list.Count > 0)
        {
            // Any received Battle frame counts as a reply and resets the manager's keep-alive
            // wait.
            if(_net_type == fcE_NET_TYPE.Battle)
                fcSingleton<fcNetManager>.Instance.ResetReceiveKeepAliveTime();

            foreach (fcNetReceiveResult recv_data in result_list)
            {
                fcPacketType type = (fcPacketType)recv_data.m_iType;
                // Packet types with no registered message are skipped silently.
                fcGameMessage message = fcNetManager.FindPaketMessage(type);
                if (message != null)
                {
                    message._net_type = _net_type;
                    message.SetData(recv_data.m_Data);
                    if(message._hide_indicator == true)
                        fcUI_Loading_Indicator.GetInst().Hide();
                    fcSingleton<fcGameMessageManager>.Instance.AddMessage(message);
                }
            }

            result_list.Clear();
            // Returns true when frames were delivered, on timeout, or with no socket; returns
            // false only when a live socket had nothing queued.
            return true;
        }
        else
            return false;
    }
}
