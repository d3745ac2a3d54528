/*
 * Runs a raw TCP listener that reads one text request per connection and answers with a minimal
 * HTTP 200 header followed by an XML body. StartListenerAsync owns the accept loop on a background
 * task. Each request is parsed by Read into the shared queryData field and checked against
 * mainApplication credentials. Read then goes to one handler, which asks mainApplication for data
 * or a database write and stores the serialized XML in the shared response field. StopListener
 * closes the sockets and cancels the token. Non-socket failures stop the listener, report Error
 * and start a fresh listener.
 */
using Telbebex.CommonLibrary.CustomTypes;
using Telbebex.CommonLibrary.Helpers;
using Telbebex.IntegrationService.Enums.AxisCloud;
using Telbebex.IntegrationService.Interfaces;
using Telbebex.IntegrationService.Models.AxisCloud;
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Telbebex.IntegrationService
{
    /// <summary>
    /// AxisCloud service class
    /// </summary>
    public class AxisCloudIntegrationService
    {
        /// <summary>
        /// Host application that validates credentials and supplies or stores all business data;
        /// the handlers only format its results.
        /// </summary>
        private readonly IAxisCloudIntegration mainApplication;
        /// <summary>
        /// Parsed form of the request being handled, set by Read and read by the handlers it calls.
        /// </summary>
        private QueryModel queryData;                   //AxisCloud request data model
        /// <summary>
        /// Serialized reply for the current request; every handler must set it before the send step
        /// reads it.
        /// </summary>
        private string response;                        //AxisCloud response data model
        private XmlSerializer serializer;               //serialize object
        private Task listenerTask;                      //task asynhronous
        /// <summary>
        /// Set only while WriteOperationToDataBase runs, so a SaveOperation arriving then gets an
        /// ERROR reply instead of a second write.
        /// </summary>
        private bool isWrittingDownToDataBase;          //is db busy
        /// <summary>
        /// Static, so all instances share one token source; each StartListenerAsync call replaces
        /// it.
        /// </summary>
        private static CancellationTokenSource taskToken;//task token
        private static CancellationToken cancellationToken;//task cancel token
        /// <summary>
        /// Guards the Read-and-send step so only one request at a time uses the shared queryData
        /// and response fields.
        /// </summary>
        private static object locker;
        /// <summary>
        /// Listening socket; CancelSockets closes it along with the accepted one.
        /// </summary>
        private Socket socketListener;
        private Socket handler;
        private static readonly string defaultSerialNumber;//default serial number

        /// <summary>
        /// Integration service ctor
        /// </summary>
        /// <param name="integration">reference to main application</param>
        /// <param name="port">listener port</param>
        public AxisCloudIntegrationService(ref IAxisCloudIntegration integration, int port = 8734)
        {
            mainApplication = integration;
            isWrittingDownToDataBase = false;
            Port = port;
            locker = new object();
            ServiceStatus = Enums.AxisCloud.EServiceStatus.Stop;
        }

        /// <summary>
        /// Builds the constant serial number once per type, before any instance or GetSerialNumber
        /// call uses it.
        /// </summary>
        static AxisCloudIntegrationService()
        {
            defaultSerialNumber = "AC" + new string('0', 6);
        }

        /// <summary>
        /// Service status delegate
        /// </summary>
        /// <param name="status">current service status</param>
        /// <param name="errorException">error, if any</param>
        public delegate void ServiceStatusDelegate(EServiceStatus status, Exception errorException = null);

        /// <summary>
        /// Listener port
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Service status
        /// </summary>
        public EServiceStatus ServiceStatus { get; private set; }

        /// <summary>
        /// Starts listener
        /// </summary>
        /// <param name="serviceStatus">listener status delegate</param>
        public void StartListenerAsync(ServiceStatusDelegate serviceStatus)
        {
            // A task that exists with no cancellation requested means a listener is running, so
            // the caller gets an error through its delegate instead of a second bind on the same
            // port.
            if (listenerTask != null && !cancellationToken.IsCancellationRequested)
            {
                serviceStatus(ServiceStatus, new Exception("Listener is working now!!!"));
                return;
            }

            taskToken = new CancellationTokenSource();
            cancellationToken = taskToken.Token;
            // Created unstarted and bound to the fresh token, so it runs only after Start below.
            listenerTask = new Task(() =>
            {
                ServiceStatus = Enums.AxisCloud.EServiceStatus.Run;
                serviceStatus.Invoke(ServiceStatus);

                socketListener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    socketListener.Bind(new System.Net.IPEndPoint(System.Net.IPAddress.Any, Port));
                    // Backlog of 10 pending connections; requests are still served one at a time
                    // by this loop.
                    socketListener.Listen(10);
                    while (!cancellationToken.IsCancellationRequested)
                    {
                        // Blocks until a client connects; StopListener closing socketListener is
                        // what breaks this wait.
                        handler = socketListener.Accept();
                        StringBuilder request = new StringBuilder();
                        int bytes = 0;
                        // Each 4096-byte chunk is decoded and appended before the next Receive, so
                        // a long request arrives over several passes.
                        byte[] buffer = new byte[4096];
                        do
                        {
                            bytes = handler.Receive(buffer);
                            request.Append(Encoding.UTF8.GetString(buffer, 0, bytes));
                        }
                        while (bytes > 0 && (handler.Available > 0 || !QueryModel.IsComplete(request.ToString())));
                        if (request.Length > 0)
                        {
                            lock (locker)
                            {
                                this.Read(request.ToString());
                                // The body has every "&" turned into "and" and every "," into "."
                                // before sending; for example "A&B,1" goes out as "AandB.1".
                                handler.Send(Encoding.UTF8.GetBytes("HTTP/1.1 200 OK\n\n"
                                    + response.Replace("&", "and").Replace(",", ".")));
                                // One reply per connection: the accepted socket is shut down and
                                // closed right after the send.
                                handler.Shutdown(SocketShutdown.Both);
                                handler.Close();
                            }
                        }
                    }
                }
                catch (SocketException)
                {
                }
                catch (Exception ex)
                {
                    // Stopping here cancels the token, which is what lets the StartListenerAsync
                    // call below pass its running check and start a new listener.
                    this.StopListener();
                    CancelSockets(new Socket[] { socketListener, handler });
                    // Set after StopListener, which had set Stop, so the delegate sees Error
                    // before the restart reports Run.
                    ServiceStatus = Enums.AxisCloud.EServiceStatus.Error;
                    serviceStatus.Invoke(ServiceStatus, ex);
                    this.StartListenerAsync(serviceStatus);
                }
            }, cancellationToken);
            listenerTask.Start();
        }

        /// <summary>
        /// Stops listener
        /// </summary>
        public void StopListener()
        {
            // Sockets are closed before cancelling because the loop blocks in Accept or Receive
            // and would not see the token until that call returns.
            CancelSockets(new Socket[] { socketListener, handler });
            taskToken?.Cancel();
            ServiceStatus = Enums.AxisCloud.EServiceStatus.Stop;
        }

        /// <summary>
        /// Get service serial number
        /// </summary>
        public static string GetSerialNumber()
        {
            return defaultSerialNumber;
        }

        /// <summary>
        /// Cancels sockets
        /// </summary>
        private void CancelSockets(Socket[] sockets)
        {
            // Null entries are skipped, so this can run before any socket was created; only
            // connected sockets get Shutdown and Disconnect, and every socket is closed and
            // disposed.
            foreach(var socket in sockets)
            {
                if(socket != null)
                {
                    if(socket.Connected)
                    {
                        socket.Shutdown(SocketShutdown.Both);
                        socket.Disconnect(true);
                    }
                    socket.Close();
                    socket.Dispose();
                }
            }
        }

        #region business logic

        /// <summary>
        /// Responce task
        /// </summary>
        private void Read(string request)
        {
            // Parses the raw request text; queryData then carries credentials, action and payload
            // for the handler chosen below.
            queryData = new QueryModel(request);
            if (!mainApplication.CheckUserData(queryData.UserName, queryData.Password))
            {
                // Failed credentials give an empty body, so the client gets only the status line.
                response = string.Empty;
                return;
            }

            switch (queryData.Request)
            {
                case EActionType.getCurrentUser:
                    this.LoadCurrentUserData();
                    break;
                case EActionType.getCompanyInfo:
                    this.LoadCompanyData();
                    break;
                case EActionType.Login:
                    this.LoginUser();
                    break;
                case EActionType.getPartnerGroups:
                    this.LoadPartnersGroups();
                    break;
                case EActionType.getPartners:
                    this.LoadPartners();
                    break;
                case EActionType.getObjects:
                    this.LoadObjects();
                    break;
                case EActionType.getItemGroups:
                    this.LoadProductsGroups();
                    break;
                case EActionType.getItems:
                    this.LoadProducts();
                    break;
                case EActionType.getUsers:
                    this.LoadUsers();
                    break;
                case EActionType.getPaymentButtons:
                    this.LoadPaymentButtons();
                    break;
                case EActionType.getLastNumberForFiscalDevice:
                    this.LoadLastSaleNumber();
                    break;
                case EActionType.saveOperation:
                    this.SaveOperation();
                    break;
                case EActionType.Logout:
                    this.Logout();
                    break;
                case EActionType.getincorrect_username_or_password:
                    this.IncorrectUserData();
                    break;
            }
        }

        /// <summary>
        /// Incorrect user CASE
        /// </summary>
        private void IncorrectUserData()
        {
            response = string.Empty;
        }

        /// <summary>
        /// Logout CASE
        /// </summary>
        private void Logout()
        {
            response = string.Empty;
        }

        /// <summary>
        /// Saves operation CASE
        /// </summary>
        private void SaveOperation()
        {
            // The MD5 of the operation payload, as 32 uppercase hex characters, is the duplicate
            // check key; byte 0x0A, for example, becomes "0A".
            string hasedStream = string.Empty;
            using (var md5Hash = System.Security.Cryptography.MD5.Create())
            {
                byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(queryData.OperationData));
                StringBuilder sBuilder = new StringBuilder();
                for (int i = 0; i < data.Length; i++)
                {
                    sBuilder.Append(data[i].ToString("X2"));
                }
                hasedStream = sBuilder.ToString();
            }

            long operationId;
            long acctNumber;
            var responseData = new SaveOperationModel();
            // If this payload was stored before, the stored operation and account numbers go back
            // as SUCCESS, so a resent operation is not written twice.
            if (mainApplication.CheckTransactionNumber(hasedStream, out operationId, out acctNumber))
            {
                responseData.Status = EResponceStatus.SUCCESS;
                responseData.OperationId = operationId;
                responseData.AcctNumber = acctNumber;
            }
            else if (this.isWrittingDownToDataBase)
            {
                responseData.Status = EResponceStatus.ERROR;
                responseData.AcctNumber = 0;
                responseData.ErrorDescription = "Data is writting to database!!!";
            }
            else
            {
                try
                {
                    // The payload is XML for OperationModel; a parse failure falls to the catch
                    // below.
                    XmlSerializer serializer = new XmlSerializer(typeof(OperationModel));
                    OperationModel operationModel;
                    using (TextReader reader = new StringReader(queryData.OperationData))
                    {
                        operationModel = (OperationModel)serializer.Deserialize(reader);
                    }
                    // Raised just before the write and cleared on both success and failure paths,
                    // including the catch, so the busy state cannot stick.
                    this.isWrittingDownToDataBase = true;
                    if (mainApplication.WriteOperationToDataBase(operationModel, hasedStream, out operationId, out acctNumber))
                    {
                        responseData.Status = EResponceStatus.SUCCESS;
                        responseData.OperationId = operationId;
                        responseData.AcctNumber = acctNumber;
                    }
                    else
                    {
                        responseData.Status = EResponceStatus.ERROR;
                        responseData.AcctNumber = 0;
                        responseData.ErrorDescription = "Database write error!!!";
                    }
                    this.isWrittingDownToDataBase = false;
                }
                catch (Exception ex)
                {
                    responseData.Status = EResponceStatus.ERROR;
                    responseData.AcctNumber = 0;
                    responseData.ErrorDescription = ex.Message;
                    this.isWrittingDownToDataBase = false;
                    // The exception reaches the listener loop, which reports Error and restarts
                    // the listener.
                    throw ex;
                }
            }
            this.SetResponse<SaveOperationModel>(responseData);
        }

        /// <summary>
        /// Loads last sale number from fiscal device CASE
        /// </summary>
        private void LoadLastSaleNumber()
        {
            try
            {
                // The serial number in the request is echoed back with the last sale number the
                // host returns for it.
                long lastSaleNumber = mainApplication.GetLastSaleNumber(queryData.FiscalDeviceSerialNumber);
                this.SetResponse<FiscalDeviceDataModel>(new FiscalDeviceDataModel
                {
                    Status = EResponceStatus.SUCCESS,
                    SerialNumber = queryData.FiscalDeviceSerialNumber,
                    LastSaleNumber = lastSaleNumber
                });
            }
            catch (Exception ex)
            {
                // Clears the body, then rethrows so the failure reaches the listener loop like the
                // other load handlers.
                response = string.Empty;
                throw ex;
            }
        }

        /// <summary>
        /// Load payment buttons CASE
        /// </summary>
        private void LoadPaymentButtons()
        {
            try
            {
                // The host's payment types object is serialized as-is; null becomes an empty
                // PaymentButtonsModel in SetResponse.
                this.SetResponse<PaymentButtonsModel>(mainApplication.GetPaymentTypesData());
            }
            catch (Exception ex)
            {
                response = string.Empty;
                throw ex;
            }
        }

        /// <summary>
        /// Loads user data CASE
        /// </summary>
        private void LoadUsers()
        {
            try
            {
                this.SetResponse<UsersModel>(mainApplication.GetUsersData());
            }
            catch (Exception ex)
            {
                response = string.Empty;
                throw ex;
            }
        }

        /// <summary>
        /// Loads products data CASE
        /// </summary>
        private void LoadProducts()
        {
            try
            {
                // Same pattern as the other loaders: one host call, serialization, and on failure
                // an empty body and a rethrow.
                this.SetResponse<ProductsModel>(mainApplication.GetProductsData());
            }
            catch (Exception ex)
            {
                response = string.Empty;
                throw ex;
            }
        }

        /// <summary>
        /// Loads products groups data CASE
        /// </summary>
        private void LoadProductsGroups()
        {
            try
            {
                this.SetResponse<ProductsGroupsModel>(mainApplication.GetProductsGroupsData());
            }
            catch (Exception ex)
            {
                response = string.Empty;
                throw ex;
            }
        }

        /// <summary>
        /// Loads objects data CASE
        /// </summary>
        private void LoadObjects()
        {
            try
            {
                this.SetResponse<ObjectsModel>(mainApplication.GetObjectsData());
            }
            catch (Exception ex)
            {
                response = string.Empty;
                throw ex;
            }
        }

        /// <summary>
        /// Loads partners data CASE
        /// </summary>
        private void LoadPartners()
        {
            try
            {
                this.SetResponse<PartnersModel>(mainApplication.GetPartnersData());
            }
            catch (Exception ex)
            {
                response = string.Empty;
                throw ex;
            }
        }

        /// <summary>
        /// Loads partners groups data CASE
        /// </summary>
        private void LoadPartnersGroups()
        {
            try
            {
                this.SetResponse<PartnersGroupsModel>(mainApplication.GetPartnersGroupsData());
            }
            catch (Exception ex)
            {
                response = string.Empty;
                throw ex;
            }
        }

        /// <summary>
        /// Main login method CASE
        /// </summary>
        private void LoginUser()
        {
            // Always SUCCESS, because Read reaches this only after the credentials check has
            // passed.
            var logInModel = new LogInModel();
            logInModel.Status = EResponceStatus.SUCCESS;
            this.SetResponse<LogInModel>(logInModel);
        }

        /// <summary>
        /// Loads company data CASE
        /// </summary>
        private void LoadCompanyData()
        {
            try
            {
                this.SetResponse<CompanyModel>(mainApplication.GetCompanyData());
            }
            catch (Exception ex)
            {
                response = string.Empty;
                throw ex;
            }
        }

        /// <summary>
        /// Loads current user data CASE
        /// </summary>
        private void LoadCurrentUserData()
        {
            try
            {
                // A null result from the host is serialized as a default CurrentUserModel rather
                // than an empty body.
                this.SetResponse<CurrentUserModel>(mainApplication.GetCurrentUserData());
            }
            catch (Exception ex)
            {
                response = string.Empty;
                throw ex;
            }
        }

        /// <summary>
        /// Set response string
        /// </summary>
        /// <typeparam name="T">responce data type</typeparam>
        private void SetResponse<T>(T data)
        {
            // Null input becomes a default instance of T, which needs a public parameterless
            // constructor, so the client always gets well-formed XML.
            if (data == null) data = Activator.CreateInstance<T>();

            // Built for the concrete T on each call and stored in the field.
            this.serializer = new XmlSerializer(typeof(T));
            using (var stringWriter = new StringWriterUtf8())
            {
                this.serializer.Serialize(stringWriter, data);
                this.response = stringWriter.ToString();
            }
        }

        #endregion business logic
    }
}
