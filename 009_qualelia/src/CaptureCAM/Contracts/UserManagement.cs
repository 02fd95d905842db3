using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace qualelia.CaptureCAM
{
    /// <summary>Reply of a user management call; User carries a user name or, for domain errors, the joined domain.</summary>
    [DataContract]
    public class CUserOperationResult
    {
        [DataMember] public bool Successful { get; set; }
        [DataMember] public int ErrorCode { get; set; }
        [DataMember] public string Message { get; set; }
        [DataMember] public string User { get; set; }
    }

    /// <summary>A domain group that the camera server maps to its rights.</summary>
    [DataContract]
    public class MappedAdGroup
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public string Domain { get; set; }
        [DataMember] public string SID { get; set; }
    }

    /// <summary>A user (or, in Groups, a group) of the camera server.</summary>
    [DataContract]
    public class CCUser
    {
        [DataMember] public string name;
        [DataMember] public string Password { get; set; }
        [DataMember] public string Domain { get; set; }
        [DataMember] public string SID { get; set; }
        [DataMember] public List<CCUser> Groups { get; set; }

        public string Name { get { return name; } set { name = value; } }
    }

    /// <summary>One line of the login log sent to the camera server.</summary>
    [DataContract]
    public class CCUserManagementLog
    {
        [DataMember] public DateTime Time { get; set; }
        [DataMember] public string Message { get; set; }
    }

    /// <summary>Collects the login log of one login attempt.</summary>
    public class CCUserManagementLogging
    {
        readonly List<CCUserManagementLog> logs = new List<CCUserManagementLog>();

        public List<CCUserManagementLog> Logs { get { return logs; } }

        public void AddLog(string message)
        {
            lock (logs)
                logs.Add(new CCUserManagementLog { Time = DateTime.UtcNow, Message = message });
        }
    }

    /// <summary>User management of a camera server, endpoint net.tcp://host:14809/CCUserManagement.</summary>
    [ServiceContract]
    public interface ICCUserManagement3
    {
        [OperationContract] void Ping();
        [OperationContract] bool IsUserManagementOn();
        [OperationContract] CUserOperationResult Login(string username, string password);
        [OperationContract] CUserOperationResult LoginV4(LoginData loginData);
        [OperationContract] void Logout();
        [OperationContract] string GetListOfUsers();
        [OperationContract] CUserOperationResult ApplyUsers(string listOfUsers, Guid sessionId);
        [OperationContract] CUserOperationResult SetPassword(string username, string password, Guid sessionId);
        [OperationContract] List<MappedAdGroup> GetMappedAdGroups();
        [OperationContract] void SendLoginLogging(List<CCUserManagementLog> loggings);
        [OperationContract] CUserOperationResult ChangePassword(LoginData logindata);
    }
}
