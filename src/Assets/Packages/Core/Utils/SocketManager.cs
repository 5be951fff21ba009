/*
 * Keeps one TCP connection to a game server and moves protobuf messages in both directions between
 * socket threads and the frame loop. Connect starts an asynchronous connect, and its callback
 * starts a receive loop. That loop cuts the byte stream into frames, deserializes each body by its
 * command code and puts the result on a locked inbound queue. Update is called each frame through
 * ITick: it runs the pending connect callback, enforces a 4 second connect timeout, dispatches one
 * inbound message to its registered ISocketHandler and sends one queued outbound message. Login
 * messages go out whenever connected, other messages only in GameState.InGame, and each arriving
 * command code cancels the timeout timers registered for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.IO;
using System.IO.Compression;
using Interface.Base;
using System.Net.Sockets;
using System.Threading;
using System.Net;
using zlib;

namespace Utils
{
    /// <summary>
    /// Per-receive state passed through BeginReceive: Buffer takes up to 256 bytes per read, MS
    /// collects bytes not yet cut into frames and carries them across reads, and Manager is the
    /// SocketManager that parses them.
    /// </summary>
    public class StateObject
    {
        public Socket WorkSocket = null;
        public const int BufferSize = 256;
        public byte[] Buffer = new byte[BufferSize];
        public MemoryStream MS = new MemoryStream();
        public long ReadPos = 0;
        public long WritePos = 0;
        public SocketManager Manager;
    }

    /// <summary>
    /// Inbound message: cmd is the command code read from the frame header, data the deserialized
    /// protobuf object.
    /// </summary>
    public class PackageIn
    {
        public int cmd;
        public object data;
    }

    /// <summary>
    /// Outbound message; cmd is a short because it is written as two bytes in the frame header.
    /// </summary>
    public class PackageOut
    {
        public short cmd;
        public object data;
    }

    public class SocketManager : ITick
    {
        public delegate void ConnnectCallBack(bool isSuccess);

        /// <summary>
        /// How many inbound and outbound messages Update processes per frame; at this value, one of
        /// each.
        /// </summary>
        const int MAX_HANDLE_PER_FRAME = 1;
        /// <summary>
        /// Default number of seconds before SendTimeoutCall or WaitForCall invokes its callback.
        /// </summary>
        const float DEFAULT_TIMEOUT = 10f;

        private ConnnectCallBack connectCallBack;
        /// <summary>
        /// Set on the socket thread by ConnectCallback, then run and cleared by Update, so the
        /// user's connect callback runs on the main thread.
        /// </summary>
        private Action connectCallbackMainThread;

        public GameState gameState;

        Socket mSocket = null;
        /// <summary>
        /// One handler per command code; RegisterListener keeps the first handler and logs any
        /// duplicate.
        /// </summary>
        IDictionary<int, ISocketHandler> callBacks = new Dictionary<int, ISocketHandler>();

        /// <summary>
        /// Filled by the receive thread and drained by Update, so every access to it is made under
        /// lock(mHandleQueue).
        /// </summary>
        Queue<PackageIn> mHandleQueue = new Queue<PackageIn>();
        Queue<PackageOut> sendQueue = new Queue<PackageOut>();
        /// <summary>
        /// Drained before sendQueue and regardless of gameState.
        /// </summary>
        Queue<PackageOut> loginQueue = new Queue<PackageOut>();

        public bool isConnect = false;
        bool connecting = false;
        float connectTime = 0;
        bool mIsActive = true;
        /// <summary>
        /// 0 means none, 1 a connect timeout, 2 a connect failure; HandleErrorCode shows a message
        /// and resets it to 0.
        /// </summary>
        int errorCode = 0;
        public bool showMsg = true;

        /// <summary>
        /// An address starting with "s" is resolved through DNS and the first returned address is
        /// used; any other string is handed to BeginConnect as given, on an IPv4 socket. Any
        /// existing socket is closed first. A DNS failure reports false to callBack at once.
        /// Otherwise the outcome reaches callBack later from Update, either through ConnectCallback
        /// or through the 4 second timeout in CheckConnecting.
        /// </summary>
        public void Connect(string ip, int port, ConnnectCallBack callBack = null)
        {
            bool isDns = ip.StartsWith("s");
            IPAddress ipAdd = null;

            if (mSocket != null)
            {
                Close();
            }
            if (isDns)
            {
                try
                {
                    IPHostEntry hostInfo = Dns.GetHostEntry(ip);
                    ipAdd = hostInfo.AddressList[0];
                    mSocket = new Socket(ipAdd.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError("GetHostEntry Err:" + e);
                    if (callBack != null)
                        callBack(false);
                    return;
                }
            }
            else
            {
                mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            }
            lock (mSocket)
            {
                connectCallBack = callBack;
                IsActive = true;
                // A second Connect while the first is still pending doesn't start another attempt;
                // it only shows a message and logs.
                if (mSocket != null && !mSocket.Connected && !connecting)
                {
                    try
                    {
                        connecting = true;
                        // Reset so CheckConnecting measures the 4 seconds from this attempt.
                        connectTime = 0f;
                        if (isDns)
                        {
                            if (ipAdd == null) {
                                Debug.LogError("IpAddress invalid!");
                            }
                            mSocket.BeginConnect(ipAdd, port, new AsyncCallback(ConnectCallback), mSocket);
                        }
                        else
                        {
                            mSocket.BeginConnect(ip, port, new AsyncCallback(ConnectCallback), mSocket);
                        }
                        
                    }
                    catch (Exception e)
                    {
                        DebugUtil.LogError("socket connect exception " + e + " Connected " + mSocket.Connected);
                    }
                }
                else
                {
                    if (connecting)
                    {
                        GameUITools.ShowMsg("连接中，请稍候");
                    }
                    DebugUtil.Log("Warning Socket Connect Exception !");
                }
            }
        }

        public bool IsConnecting {
            get {
                return connecting;
            }
        }

        public bool IsActive {
            get {
                return mIsActive;
            }
            set {
                mIsActive = value;
                DebugUtil.Log("socketActive:" + value);
            }
        }

        /// <summary>
        /// Runs on a socket thread. isConnect is set before EndConnect and goes back to false with
        /// errorCode 2 if EndConnect throws. Either way, the finally block queues the user callback
        /// for Update instead of calling it here.
        /// </summary>
        void ConnectCallback(IAsyncResult ar)
        {
            try
            {
                isConnect = true;
                Socket client = (Socket)ar.AsyncState;
                client.EndConnect(ar);
               
                // Receiving only begins once EndConnect has succeeded.
                Receive();
            }
            catch (Exception)
            {
                isConnect = false;
                errorCode = 2;
            }
            finally
            {
                connectCallbackMainThread = () =>
                {
                    // connecting is cleared on the main thread, so CheckConnecting keeps counting
                    // until this runs.
                    connecting = false;
                    if (connectCallBack != null)
                    {
                        connectCallBack(isConnect);
                        connectCallBack = null;
                    }
                };
            }
        }

        public void DisConnect() {

        }

        /// <summary>
        /// Shuts down and releases the socket and clears isConnect. mSocket is checked again inside
        /// the lock and then set to null, so Connected() reports false afterwards.
        /// </summary>
        public void Close()
        {
            if (mSocket != null)
            {
                lock (mSocket)
                {
                    if (mSocket != null)
                    {
                        try
                        {
                            // Shutdown is attempted only on a connected socket; Close runs either
                            // way.
                            if (mSocket.Connected)
                                mSocket.Shutdown(SocketShutdown.Both);
                            mSocket.Close();
                        }
                        catch (Exception e)
                        {
                            DebugUtil.LogError("Close socket error " + e);
                        }
                        mSocket = null;
                    }
                    isConnect = false;
                }
            }
        }
  
        public void RegisterListener(int cmdCode, ISocketHandler handler)
        {
            if (!callBacks.ContainsKey(cmdCode))
            {
                callBacks[cmdCode] = handler;
            }
            else
            {
                DebugUtil.LogError("Warning " + cmdCode + " Already Registed !");
            }
        }

        public void UnRegisterListener(int cmdCode)
        {
            if (callBacks.ContainsKey(cmdCode))
            {
                callBacks.Remove(cmdCode);
            }
        }

        /// <summary>
        /// Starts the receive loop with a fresh StateObject; ReceiveCallback reuses that same state
        /// for every later read, so partial frames carry over between reads.
        /// </summary>
        void Receive()
        {
            if (Connected())
            {
                try
                {
                    StateObject state = new StateObject();
                    state.WorkSocket = mSocket;
                    state.Manager = this;
                    mSocket.BeginReceive(state.Buffer, 0, StateObject.BufferSize, SocketFlags.None, new AsyncCallback(ReceiveCallback), state);
                }
                catch (Exception e)
                {
                    DebugUtil.LogError(e.ToString());
                }
            }
        }

        void ReceiveCallback(IAsyncResult ar)
        {
            try
            {
                StateObject state = (StateObject)ar.AsyncState;
                Socket client = state.WorkSocket;

                if (client != null && client.Connected)
                {
                    int read = client.EndReceive(ar);
                    // A read of 0 bytes means the remote side closed the connection, so the socket
                    // is closed and no further read is issued.
                    if (read > 0)
                    {
                        state.MS.Write(state.Buffer, 0, read);
                        // Bytes are appended to MS first, then every complete frame in MS is
                        // parsed before the next read starts.
                        state.Manager.handleReceive(state);
                        client.BeginReceive(state.Buffer, 0, StateObject.BufferSize, SocketFlags.None, new AsyncCallback(ReceiveCallback), state);
                    }
                    else
                        Close();    // 服务器断开了连接
                }
            }
            catch (SocketException e)
            {
                // Reaching either handler ends the receive loop, since BeginReceive is not called
                // again.
                DebugUtil.LogError(e.ToString());
            }
            catch (Exception e)
            {
                DebugUtil.LogError(e.ToString());
            }
        }

        /// <summary>
        /// Copies input to output in 2000-byte chunks until Read returns 0, then flushes.
        /// </summary>
        private void CopyStream(System.IO.Stream input, System.IO.Stream output)
        {
            byte[] buffer = new byte[2000];
            int len;
            while ((len = input.Read(buffer, 0, 2000)) > 0)
            {
                output.Write(buffer, 0, len);
                
            }
            output.Flush();
        }


        /// <summary>
        /// zlib 解压
        /// </summary>
        /// <param name="SourceStream"></param>
        /// <returns></returns>
        public Stream DecompressStream(Stream SourceStream)
        {
            // Writing the compressed bytes through ZOutputStream, built here without a compression
            // level, inflates them into outStream, and finish flushes the rest. Any exception
            // returns null.
            try
            {
                MemoryStream outStream = new MemoryStream();
                ZOutputStream compressedzStream = new ZOutputStream(outStream);
                CopyStream(SourceStream, compressedzStream);
                compressedzStream.finish();
                // Returned with its position at the end; the caller resets Position before
                // reading.
                return outStream;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Each frame is a 2-byte length, a 1-byte compression flag, a 2-byte command code and the
        /// protobuf body. The length counts the flag, the code and the body but not itself, so a
        /// frame occupies length + 2 bytes; for example, a 10-byte body gives a length of 13 and a
        /// 15-byte frame. The loop handles every complete frame in MS and keeps any leftover bytes
        /// in a new MS. It stops when fewer than 5 bytes or an incomplete frame remain.
        /// </summary>
        void handleReceive(StateObject state)
        {
            long length = state.MS.Length;

            byte[] l = new byte[2];
            byte[] withle = new byte[2];

            // pos starts at the current position, just after the bytes just written. It is applied
            // to MS at the end so the next Write in ReceiveCallback appends after the kept bytes.
            long pos = state.MS.Position;

            // 5 bytes is the smallest header that holds the length, flag and command code.
            while (length >= 5)
            {
                MemoryStream ms = state.MS;
                // Each pass reads from the start, because consumed frames are dropped by replacing
                // MS with a stream holding only the remainder.
                ms.Position = 0;
                ms.Read(l, 0, l.Length);
                int isZip = ms.ReadByte();
                ms.Read(withle, 0, withle.Length);
                
                ushort package_length = (ushort)TypeConvert.getShort(l, true);
                // Despite its name, this holds the command code, used below to pick the protobuf
                // type and as PackageIn.cmd.
                ushort real_length = (ushort)TypeConvert.getShort(withle, true);

                // A length under 3 can't cover even the flag and command code, so the buffered
                // bytes are discarded and parsing restarts with the next read.
                if (package_length < 3)
                {
                    DebugUtil.LogError("invalid package length " + package_length);
                    state.MS = new MemoryStream();
                    pos = 0;
                    break;
                }

                // Example: with a length of 13 the frame needs 15 buffered bytes; with only 12
                // buffered, the loop stops and waits for more.
                if (length >= package_length + 2)
                {
                    // The body is the counted length minus the flag and command bytes, 10 bytes in
                    // the example.
                    byte[] array = new byte[package_length - 3];
                    ms.Read(array, 0, package_length - 3);

                    using (MemoryStream msReaded = new MemoryStream(array))
                    {
                        Stream withleStream;
                        if (isZip == 1)
                        {
                            // A flag of 1 marks a zlib-compressed body; any other value is read as
                            // plain protobuf.
                            withleStream = DecompressStream(msReaded);
                        }
                        else
                        {
                            withleStream = msReaded;
                        }
                        withleStream.Position = 0;

                        // The message type is found by name from the command code; for example,
                        // code 101 looks up "pb.sc_101" in the calling assembly. An unknown name
                        // is logged and the frame is skipped.
                        string pb_name = "pb.sc_" + real_length.ToString();
                        try{
                            Type pb_type = System.Reflection.Assembly.GetCallingAssembly().GetType(pb_name);
                            if (pb_type != null)
                            {
                                // using ReflectionMethod for Cross-Platfrom support (otherwise will get MissingMethodException)
                                var method = typeof(ProtoBuf.Serializer).GetMethod("Deserialize", new[] { typeof(Stream) });
                                var generic = method.MakeGenericMethod(pb_type);
                                // The generic Deserialize is built by reflection because the type
                                // is known only at run time.
                                var data = generic.Invoke(null, new[] { withleStream });
                                if (!NetworkMessageFilter.isFilter(real_length)) DebugUtil.Log("receive pkg " + data.ToString());
                                // Locked because Update dequeues from the main thread while this
                                // runs on the receive thread.
                                lock (mHandleQueue)
                                {
                                    PackageIn pkg = new PackageIn();
                                    pkg.cmd = real_length;
                                    pkg.data = data;
                                    mHandleQueue.Enqueue(pkg);
                                }
                                // Cancels the timeout timers waiting for this code. OnHandleCmd(0)
                                // then cancels those waiting for 0, so a wait on code 0 ends at
                                // any incoming message.
                                OnHandleCmd((short)real_length);
                                OnHandleCmd(0);
                            }
                            else
                            {
                                DebugUtil.LogError(pb_name + " can't find !");
                            }
                        }
                        catch(Exception e) {
                            DebugUtil.LogError(string.Format("proto deserialize failed at:{0} \n stack:{1}", pb_name, e));
                        }
                       

                        msReaded.Close();
                        withleStream.Close();
                    }

                    // Drops the consumed frame from the count; for example, 20 buffered bytes
                    // minus a 15-byte frame leaves 5.
                    length = length - 2 - package_length;

                    // The remainder is copied into a fresh stream so that the next pass finds it
                    // at position 0.
                    if (length > 0)
                    {
                        int len = Convert.ToInt32(length);
                        byte[] remain = new byte[len];
                        ms.Read(remain, 0, len);
                        state.MS = new MemoryStream();
                        state.MS.Write(remain, 0, len);
                        pos = len;
                    }
                    else
                    {
                        state.MS = new MemoryStream();
                        pos = 0;
                    }
                }
                else
                {
                    break;
                }
            }
            state.MS.Position = pos;
        }

        public void Update(int count, float deltaTime)
        {
            if (connectCallbackMainThread != null)
            {
                // Runs the connect result here so user callbacks run on the main thread.
                connectCallbackMainThread();
                connectCallbackMainThread = null;
            }
            // In the frame where the connect timeout fires, queue handling is skipped; otherwise
            // queues are processed only while IsActive is true.
            if (!CheckConnecting(count, deltaTime))
            {
                for (int i = 0; i < MAX_HANDLE_PER_FRAME && IsActive; ++i)
                {
                    UpdateHandleQueue();
                    UpdateSendQueue();
                }
            }
            HandleErrorCode();
        }

        /// <summary>
        /// Adds deltaTime while a connect is pending. Past 4 seconds, it closes the socket, reports
        /// the current isConnect to the user callback, sets errorCode 1 and returns true; otherwise
        /// it returns false.
        /// </summary>
        private bool CheckConnecting(int count, float deltaTime) {
            if (connecting) {
                connectTime += deltaTime;
                if(connectTime  > 4f) {
                    connecting = false;
                    Close();
                    if(connectCallBack != null) {
                        connectCallBack(isConnect);
                        connectCallBack = null;
                    }
                    errorCode = 1;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Shows a message for errorCode 1 or 2 when showMsg is set, then clears the code whether
        /// or not a message was shown.
        /// </summary>
        private void HandleErrorCode() {
            if(errorCode != 0) {
                if(showMsg) {
                    if(errorCode == 2) {
                        GameUITools.ShowMsg("连接错误，请重试");
                    } else if(errorCode == 1) {
                        GameUITools.ShowMsg("连接超时，请重试");
                    }
                }
                errorCode = 0;
            }
        }

        /// <summary>
        /// Sends at most one message per call, and only while connected: loginQueue goes first, and
        /// sendQueue only when gameState is InGame, so other messages wait in sendQueue until then.
        /// </summary>
        void UpdateSendQueue()
        {
            if (Connected())
            {
                PackageOut pkg = null;
                if (loginQueue.Count > 0)
                {
                    pkg = loginQueue.Dequeue();
                }
                else if (sendQueue.Count > 0 && gameState == GameState.InGame)
                {
                    pkg = sendQueue.Dequeue();
                }

                if(pkg != null)
                {
                    short cmdCode = pkg.cmd;
                    object proto = pkg.data;

                    byte[] btCmd;
                    byte[] btBody;

                    short package;
                    byte[] btPbModelBody;
                    // Outgoing bodies are never compressed; the flag byte written is always 0.
                    byte isZipModel = 0;

                    using (var ms = new MemoryStream())
                    {
                        ProtoBuf.Serializer.Serialize(ms, proto);
                        btPbModelBody = ms.ToArray();
                        package = (short)(btPbModelBody.Length + 3);

                        // The length field counts the flag, command and body, so a 10-byte body
                        // gives 13, matching the parsing in handleReceive.
                        btBody = TypeConvert.getBytes(package, true);
                        btCmd = TypeConvert.getBytes(cmdCode, true);

                        if (! NetworkMessageFilter.isFilter(cmdCode) ) {
                            DebugUtil.Log("Sent pb" + cmdCode + " to server.");
                        }
                        Singleton<PacketSenderManager>.inst.PushMsg(proto, cmdCode);

                        using (MemoryStream stream = new MemoryStream())
                        {
                            stream.Write(btBody, 0, btBody.Length);//长度位2个byte
                            stream.WriteByte(isZipModel);//是否压缩 1个byte               
                            stream.Write(btCmd, 0, btCmd.Length); //协议号2个byte
                            stream.Write(btPbModelBody, 0, btPbModelBody.Length);
                            
                            byte[] package_byte = stream.ToArray();
                            try {
                                // The send completes asynchronously in SendCallback. A failure to
                                // start it is only logged, and the message is not requeued.
                                mSocket.BeginSend(package_byte, 0, package_byte.Length, SocketFlags.None, new AsyncCallback(SendCallback), mSocket);
                            } catch(Exception e) {
                                DebugUtil.LogError(e.Message + "\n" + e.StackTrace);
                            }
                            stream.Close();
                        }

                        ms.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches at most one received message per call to the handler registered for its code.
        /// A message with no handler is dequeued and dropped, and handler exceptions are logged so
        /// that later frames continue.
        /// </summary>
        void UpdateHandleQueue()
        {
            if (mHandleQueue == null) {
                DebugUtil.Log("[WTF] mHandleQueue == [null]");
                return;
            }
            if (mHandleQueue.Count > 0)
            {
                PackageIn pkgIn = null;
                int cmdCode = -4399;
                object data = null;
                try
                {
                    lock (mHandleQueue)
                    {
                        pkgIn = mHandleQueue.Dequeue();
                    }
                    cmdCode = pkgIn.cmd;
                    data = pkgIn.data;
                    if (callBacks.ContainsKey(cmdCode))
                    {
                        try
                        {
                            callBacks[cmdCode].handleSocketMsg(cmdCode, data);
                        }
                        catch (Exception e)
                        {
                            DebugUtil.LogError(cmdCode + " Socket Handle : " + e);
                        }
                    }
                }
                catch (Exception e)
                {
                    DebugUtil.Log("[ERROR] " + e + "\npackgaeIn: " + (pkgIn == null ? "NULL" : "PackageIn") + "\ncmd:" + cmdCode + "  data: " + data + "\nmHandleQueue.Count" + mHandleQueue.Count + "\ncallBacks:" + (callBacks == null ? "[NULL]" : callBacks.Count.ToString()));
                }
            }
        }

        /// <summary>
        /// Queues a message for UpdateSendQueue with the code cast to short; nothing leaves until
        /// the socket is connected and gameState is InGame.
        /// </summary>
        public void Send<T>(int cmdCode, T proto)
        {
            PackageOut pkg = new PackageOut();
            pkg.cmd = (short)cmdCode;
            pkg.data = proto;
            sendQueue.Enqueue(pkg);
        }

        /// <summary>
        /// Queues a message that UpdateSendQueue sends ahead of the normal queue as soon as the
        /// socket is connected, regardless of gameState.
        /// </summary>
        public void SendLogin(int cmdCode, object proto)
        {
            PackageOut pkg = new PackageOut();
            pkg.cmd = (short)cmdCode;
            pkg.data = proto;
            loginQueue.Enqueue(pkg);
        }

        /// <summary>
        /// Timer ids per awaited command code; locked because OnHandleCmd runs on the receive
        /// thread.
        /// </summary>
        Dictionary<short, List<int>> timeoutCalls = new Dictionary<short, List<int>>();

        /// <summary>
        /// Queues the message and schedules callBack with TimerUtils after waitTime. If a message
        /// with waitCode arrives first, OnHandleCmd deletes the timer and callBack never runs.
        /// Example: sending code 100 while waiting for 101 with a 10 s wait calls callBack only if
        /// no 101 arrives within 10 s. A null callBack just sends.
        /// </summary>
        public void SendTimeoutCall(short cmdCode,  object proto, short waitCode, Action callBack, float waitTime = DEFAULT_TIMEOUT)
        {
            Send(cmdCode, proto);
            if (callBack == null)
            {
                return;
            }
            int ourId = 0;
            ourId = TimerUtils.ins.AddTask(waitTime, () =>
            {
                DebugUtil.Log("Timeout call    [" + cmdCode + "]   wait for  [" + waitCode + "]");
                callBack();
            }, 1);
            AddTimeoutCall(waitCode, waitTime, ourId);
        }

        /// <summary>
        /// Same timer registration as SendTimeoutCall, without sending anything.
        /// </summary>
        public void WaitForCall(short waitCode, Action callBack, float waitTime = DEFAULT_TIMEOUT)
        {
            if (callBack == null)
            {
                return;
            }
            int ourId = 0;
            ourId = TimerUtils.ins.AddTask(waitTime, () =>
            {
                DebugUtil.Log("wait for  [" + waitCode + "]");
                callBack();
            }, 1);
            AddTimeoutCall(waitCode, waitTime, ourId);
        }

        /// <summary>
        /// Several timers can wait on the same code; they share one list.
        /// </summary>
        private void AddTimeoutCall(short waitCode , float waitTime,int timerId) {
            List<int> idList;
            lock(timeoutCalls) {
                if (!timeoutCalls.TryGetValue(waitCode, out idList))
                {
                    idList = new List<int>();
                    timeoutCalls.Add(waitCode, idList);
                }
                idList.Add(timerId);
            }
        }

        /// <summary>
        /// Deletes every timer registered for cmdCode and removes the entry, so later arrivals of
        /// the same code find nothing to cancel.
        /// </summary>
        private void OnHandleCmd(short cmdCode)
        {
            lock (timeoutCalls)
            {
                List<int> idList;
                if (timeoutCalls.TryGetValue(cmdCode, out idList))
                {
                    foreach (var id in idList)
                    {
                        TimerUtils.ins.DelTask(id);
                    }
                    idList.Clear();
                    timeoutCalls.Remove(cmdCode);
                }
            }
        }

        /// <summary>
        /// Static, so the socket travels in AsyncState; EndSend is skipped if the socket has
        /// disconnected meanwhile.
        /// </summary>
        static void SendCallback(IAsyncResult ar)
        {
            try
            {
                Socket mSocket = (Socket)ar.AsyncState;
                if (mSocket != null && mSocket.Connected)
                {
                    int bytesSent = mSocket.EndSend(ar);
                }
            }
            catch (Exception e)
            {
                DebugUtil.LogError(e.Message + "\n" + e.StackTrace);
            }
        }

        public bool Connected()
        {
            return mSocket != null && mSocket.Connected;
        }

        /// <summary>
        /// Moves the first queued message with code 10001 to the front and drops any other 10001
        /// messages, keeping the rest in order; for example, [A, L1, B, L2] becomes [L1, A, B].
        /// Without a 10001 message, the queue is unchanged.
        /// </summary>
        public void CheckLogin()
        {
            PackageOut[] old = sendQueue.ToArray();
            foreach (var first in old)
            {
                if (first.cmd == 10001)
                {
                    sendQueue.Clear();
                    sendQueue.Enqueue(first);
                    foreach (var other in old)
                    {
                        if (other.cmd != 10001)
                        {
                            sendQueue.Enqueue(other);
                        }
                    }
                    break;
                }
            }
        }

        public void HandlerCallback(PackageIn pkg)
        {
        }
    }
}
