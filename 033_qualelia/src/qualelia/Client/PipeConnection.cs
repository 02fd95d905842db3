/*
 * Holds one link between an output object and an input object, each named by a Guid and shown by a
 * path text, together with a Guid-to-Guid mapping. PipeLayoutTree reads these to build its output,
 * input and target nodes. Every member is a plain get/set with no checks, so null paths or a null
 * mapping are kept as given.
 */
using System;
using System.Collections.Generic;

namespace qualelia.Client
{
    internal class PipeConnection
    {
        private Guid m_inpObjectName;
        private string m_inpObjectPath;
        private Guid m_outObjectName;
        private string m_outObjectPath;
        /// <summary>
        /// PipeLayoutTree treats each key as a target id and each value as the id matched against
        /// an application's ButtonCaption. The dictionary is stored by reference.
        /// </summary>
        private Dictionary<Guid, Guid> m_connectionMapping;

        /// <summary>
        /// Starts with empty Guids, empty paths and a new empty mapping, so ConnectionMapping is
        /// non-null until a caller replaces it.
        /// </summary>
        public PipeConnection()
            : this(Guid.Empty, String.Empty, Guid.Empty, String.Empty, new Dictionary<Guid, Guid>())
        {
        }

        public PipeConnection(Guid inpObjectName, String inpObjectPath, Guid outObjectName, String outObjectPath,
                   Dictionary<Guid, Guid> connectionMapping)
        {
            InpObjectName = inpObjectName;
            InpObjectPath = inpObjectPath;
            OutObjectName = outObjectName;
            OutObjectPath = outObjectPath;
            ConnectionMapping = connectionMapping;
        }

        public String InpObjectPath
        {
            get { return m_inpObjectPath; }
            set { m_inpObjectPath = value; }
        }


        public String OutObjectPath
        {
            get { return m_outObjectPath; }
            set { m_outObjectPath = value; }
        }


        public Guid InpObjectName
        {
            get { return m_inpObjectName; }
            set { m_inpObjectName = value; }
        }
        public Guid OutObjectName
        {
            get
            {
                return m_outObjectName;
            }
            set
            {
                m_outObjectName = value;
            }
        }

        public Dictionary<Guid, Guid> ConnectionMapping
        {
            get { return m_connectionMapping; }
            set { m_connectionMapping = value; }
        }
    }
}
