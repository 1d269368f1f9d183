/*
 * Reads an XML settings file that sits beside the executable and exposes its values as typed
 * properties. Load must run first: it sets the file name, parses the document and wraps chosen
 * child elements of the root in the Margin and Connection structs. Each struct keeps the attribute
 * values as fields and also holds a reference to its XML node. Each setter updates both the field
 * and the node. Save writes the whole edited document back to the same file.
 */
using System;
using System.Xml;
using System.Windows.Forms;

namespace visitka
{
    public class Config : IDisposable
    {
        // Структура для работы с полями

        public struct Margin
        {
            /// <summary>
            /// Filled once from the node's attributes; afterwards only the setters below change
            /// them, keeping these fields and the XML in step.
            /// </summary>
            private double mLeft;
            private double mTop;
            private XmlNode mNode;
           
            public Margin(XmlNode node)
            {               
                mNode = node;               
                // A missing attribute makes the indexer return null and this line throw;
                // non-numeric text throws a FormatException.
                mLeft = double.Parse(mNode.Attributes["left"].Value, System.Globalization.CultureInfo.InvariantCulture);
                mTop  = double.Parse(mNode.Attributes["top"].Value, System.Globalization.CultureInfo.InvariantCulture);
            }

            public double Left
            {
                get { return mLeft; }
                set
                { 
                    mLeft = value;
                    // Convert.ToString follows the current culture, so 12.5 may come out as
                    // "12,5"; replacing the comma stores "12.5", which the invariant-culture parse
                    // in the constructor can read back.
                    mNode.Attributes["left"].Value = Convert.ToString(value).Replace(',', '.');
                }
            }

            public double Top
            {
                get { return mTop; }
                set 
                {
                    mTop = value;
                    mNode.Attributes["top"].Value = Convert.ToString(value).Replace(',', '.');
                }
            }
        }

        // Структура для работы с соединением
        public struct Connection
        {
            private XmlNode mNode;
            private string mURL;
            private string mUID;
            private string mPWD;
           
            /// <summary>
            /// Each of the three attributes must be present, or the constructor throws.
            /// </summary>
            public Connection(System.Xml.XmlNode node)
            {               
                mNode = node;
                mURL = node.Attributes["url"].Value;
                mUID = mNode.Attributes["uid"].Value;
                mPWD = mNode.Attributes["pwd"].Value;
            }

            /// <summary>
            /// Assigning a new node does not reload the cached strings; later setters write to the
            /// new node.
            /// </summary>
            public System.Xml.XmlNode Node
            {
                get { return mNode; }
                set { mNode = value; }
            }

            public string URL
            {
                get { return mURL; }
                set 
                { 
                    mURL = value;
                    mNode.Attributes["url"].Value = value;
                }
            }
            
            public string UID
            {
                get { return mUID; }
                set 
                {
                    mUID = value;
                    mNode.Attributes["uid"].Value = value;
                }
            }
            
            public string PWD
            {
                get { return mPWD; }
                set
                {
                    mPWD = value;
                    mNode.Attributes["pwd"].Value = value;
                }
            }
        }

        // Оригинальный документ конфигурации
        protected XmlDocument    mDocument;

        // Ссылка на корневой узел конфигурации
        protected XmlNode        mConfiguration;

        protected string         mFileName;  

        protected Margin         mFace;
        protected Margin         mBack;
        protected Margin         mSpace;
        protected Connection     mConnection;


        public Config()
        {
            mDocument = new XmlDocument();
            // With no resolver, external references such as a DTD are not fetched while loading.
            mDocument.XmlResolver = null;
        }

        
        public void Load()
        {
            // Only the file name is lowercased, so that an upper-case ".EXE" extension is
            // replaced as well, giving a file name like "tool.cfg" in the executable's own folder.
            mFileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Application.ExecutablePath),
                System.IO.Path.GetFileName(Application.ExecutablePath).ToLower().Replace(".exe", ".cfg"));

            mDocument.Load(mFileName);
            // Takes the last top-level node as the root, which skips a leading XML declaration or
            // comment.
            mConfiguration = mDocument.LastChild;

            // Unknown elements and margin types are ignored; a duplicate overwrites the earlier
            // one. If an element is absent, its struct keeps its default: getters return 0 or null
            // and setters throw.
            for (int i = 0; i < mConfiguration.ChildNodes.Count; i++)
            {
                XmlNode node = mConfiguration.ChildNodes[i];

                if (node.Name == "margin")
                {
                    // A margin element without a type attribute throws here.
                    if (node.Attributes["type"].Value == "face")
                    {
                        mFace = new Margin(node);
                    }
                    else if (node.Attributes["type"].Value == "back")
                    {
                        mBack = new Margin(node);
                    }
                    else if (node.Attributes["type"].Value == "space")
                    {
                        mSpace = new Margin(node);
                    }
                }
                else if (node.Name == "connection")
                {
                    mConnection = new Connection(node);
                }
            }

        }

        public void Save()
        {
            // mFileName is set only by Load, so this needs a prior Load.
            mDocument.Save(mFileName);
        }

        
        /// <summary>
        /// Each setter works on the field itself rather than a copy, so the cached value and the
        /// node both change.
        /// </summary>
        public double FaceLeft
        {
            get { return mFace.Left; }
            set { mFace.Left = value; }
        }

        public double FaceTop
        {
            get { return mFace.Top; }
            set { mFace.Top = value; }
        }

        public double BackLeft
        {
            get { return mBack.Left; }
            set { mBack.Left = value; }
        }

        public double BackTop
        {
            get { return mBack.Top; }
            set { mBack.Top = value; }
        }

        /// <summary>
        /// The space margin's left and top attributes hold the horizontal and vertical gaps.
        /// </summary>
        public double SpaceHorz
        {
            get { return mSpace.Left; }
            set { mSpace.Left = value; }
        }

        public double SpaceVert
        {
            get { return mSpace.Top; }
            set { mSpace.Top = value; }
        }
              

        /// <summary>
        /// Returns a copy of the struct. Setters on that copy still write to the shared node, but
        /// they do not update mConnection's cached strings.
        /// </summary>
        public Connection Conn
        {
            get { return mConnection; }
            set { mConnection = value; }
        }


        #region IDisposable Members

        protected virtual void Dispose( bool managed )
        {
        }

        /// <summary>
        /// Dispose(true) has no work to do, so this only suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose( true );

            System.GC.SuppressFinalize( this );
        }

        #endregion
    }
}
