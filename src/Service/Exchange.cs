using System.Collections.Generic;
using System.Xml;

namespace Scripty.Service
{
    /// <summary>
    /// Message object that carries the state of an export, import, clone or move. When handed
    /// to a properties call, that call acts on DestinationXml, the package's own properties.
    /// </summary>
    internal class Exchange
    {
        public enum FeedbackStatus
        {
            Bad, Good, PackageCopyFailed, PackageUnzipFailed, PackageZipFailed, ParameterCreationFailed, TaskScriptCopyFailed, BrokenSeal
        }

        public FeedbackStatus Feedback;
        public List<Trail.Config> ConfigTrailList;
        public string ExportUuid;
        public string ImportUuid;
        public string PackageName;
        public string Path;
        public string Destination;
        public XmlDocument DestinationXml;
        public bool DestinationDone;
        public string SourceAccountUuid;
        public string TargetAccountUuid;
        public string IdKey;
        public string TaskUuid;
        public string FileExtension;
        public List<KeyValuePair<string, string>> FollowedByLinks;
    }
}
