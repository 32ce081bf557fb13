/*
 * Records exceptions by appending them as XML to update.log, resolved against the current working
 * directory, and shows a message box only when the log cannot be written. Handle is the entry
 * point. WriteExceptionToFile loads or creates the log document, and CreateExceptionNode turns an
 * exception and its inner exceptions into nested elements.
 */
namespace ESECUpdateTool {
    using System;
    using System.Windows.Forms;
    using System.IO;
    using System.Xml;
    using System.Security.Cryptography;

    public static class ExceptionHandler {
        public static void Handle(Exception ex) {
            // A null exception is ignored: nothing is logged and no box is shown.
            if (ex == null) {
                return;
            }

            if (!WriteExceptionToFile(ex)) {
                MessageBox.Show(ex.Message, String.Format("Exception [{0}]", ex.GetType().Name), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static String StringToCDATA(String str) {
            return String.Format("<![CDATA[ {0} ]]>", str);
        }

        /// <summary>
        /// Recurses through InnerException, so every exception element ends with a child for its
        /// inner exception. The chain closes with an empty exception element, because a null
        /// exception yields one with no attributes or children.
        /// </summary>
        private static XmlElement CreateExceptionNode(Exception ex, XmlDocument dom) {
            XmlElement el = dom.CreateElement("exception");
            if (ex != null) {
                //create needed elements
                XmlAttribute timeStampAttr = dom.CreateAttribute("timestamp");
                timeStampAttr.Value = DateTime.Now.ToString();
                XmlAttribute typeAttr = dom.CreateAttribute("type");
                typeAttr.Value = ex.GetType().FullName;

                el.Attributes.Append(timeStampAttr);
                el.Attributes.Append(typeAttr);

                XmlElement exceptionSource = dom.CreateElement("source");
                XmlElement exceptionStackTrace = dom.CreateElement("stacktrace");
                XmlElement exceptionMessage = dom.CreateElement("message");
                XmlElement exceptionMemberName = dom.CreateElement("memberName");
                XmlElement moduleName = dom.CreateElement("moduleName");
                // A null Source or StackTrace formats as an empty string, leaving a CDATA section
                // that holds only two spaces.
                exceptionSource.InnerXml = StringToCDATA(ex.Source);
                exceptionStackTrace.InnerXml = StringToCDATA(ex.StackTrace);
                exceptionMessage.InnerXml = StringToCDATA(ex.Message);
                // memberName and moduleName are still appended when TargetSite is null, just left
                // empty.
                if (ex.TargetSite != null) {
                    exceptionMemberName.InnerXml = StringToCDATA(ex.TargetSite.Name);
                    if (ex.TargetSite.Module != null) {
                        moduleName.InnerXml = StringToCDATA(ex.TargetSite.Module.Name);
                    }
                }

                XmlElement innerEx = CreateExceptionNode(ex.InnerException, dom);

                el.AppendChild(exceptionSource);
                el.AppendChild(exceptionStackTrace);
                el.AppendChild(exceptionMessage);
                el.AppendChild(exceptionMemberName);
                el.AppendChild(moduleName);
                el.AppendChild(innerEx);
            }

            return el;
        }

        public static Boolean WriteExceptionToFile(Exception ex) {
            try {
                XmlDocument dom = new XmlDocument();
                // A new log is first saved with an empty exceptions root, so on first use the file
                // is written twice.
                if (!File.Exists("update.log")) {
                    XmlElement root = dom.CreateElement("exceptions");
                    dom.AppendChild(root);

                    dom.Save("update.log");
                } else {
                    FileStream newFs = File.Open("update.log", FileMode.Open, FileAccess.Read, FileShare.None);
                    dom.Load(newFs);
                    newFs.Close();
                }
                dom.DocumentElement.AppendChild(CreateExceptionNode(ex, dom));

                dom.Save("update.log");

                return true;
            } catch {
                return false;
            }
        }
    }
}
