using System;
using System.Xml;
using System.Runtime.InteropServices;

namespace LANNONOR.LOGic
{
    [ClassInterface(ClassInterfaceType.AutoDual), GuidAttribute("68F1B86C-1F0D-4662-93ED-4160C770BE88")]
    public class ImportIOTA
    {
        public string Import(string myXML)
        {
            XmlDocument XMLDATA = new XmlDocument();
            // With no resolver, external DTDs and entities in the input are not fetched.
            XMLDATA.XmlResolver = null;
            XMLDATA.LoadXml(myXML);

            // the document returned, with an XML declaration
            XmlDocument doc = new XmlDocument();

            //create actual elements
            XmlElement groups = doc.CreateElement("Groups");
            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
            // DocumentElement is still null here, so the declaration is appended first and
            // precedes the Groups root.
            doc.InsertBefore(xmldecl, doc.DocumentElement);
            doc.AppendChild(groups);
             
            // get all the groups from the XML DOC
            XmlNodeList groupInfos = XMLDATA.GetElementsByTagName("groupInfo");

            foreach (XmlNode groupInfo in groupInfos)
            {
                // Add this group
                XmlElement group = doc.CreateElement("Group");               
                doc.DocumentElement.AppendChild(group);

                // Add the Reference
                XmlElement ValueEle = doc.CreateElement("value");
                ValueEle.InnerText = groupInfo["grpRef"].InnerText;
                group.AppendChild(ValueEle);

                // Add the group name as its description
                XmlElement DescrEle = doc.CreateElement("Descr");
                 // Note the spaces already in this text: with a comment the description ends "name
                 // prefixes  (COMMENT)", without one it ends in a single trailing space.
                 string AKA = groupInfo["grpComment"] == null ? "" : " (" + groupInfo["grpComment"].InnerText.Trim().ToUpper() + ")";
                string prefixes = groupInfo["prefixes"].InnerText.ToUpper();
                if (prefixes == "VARIOUS") 
                { 
                    prefixes = "VARIOUS PREFIXES"; 
                }
                // Only the first prefix before a ";" is kept, e.g. "VK;VK9" gives "VK".
                if (prefixes.IndexOf(";") >= 0) 
                { 
                    prefixes = prefixes.Substring(0, prefixes.IndexOf(";")); 
                } 
                DescrEle.InnerText = groupInfo["grpName"].InnerText.ToUpper() + " " + prefixes + " " + AKA.ToUpper();
                group.AppendChild(DescrEle);

                // Create the comments - this is the list of islands in the group
                XmlElement CommentEle = doc.CreateElement("Comment");                
                CommentEle.InnerText = GetIslands(groupInfo["grpContent"] as XmlElement);
                group.AppendChild(CommentEle);

                // Create the excludes - this is the list of islands which are also members of another group
                XmlElement ExcludesEle = doc.CreateElement("Excludes");
                ExcludesEle.InnerText = GetIslands(groupInfo["grpExcludes"] as XmlElement);
                group.AppendChild(ExcludesEle);
                
                XmlElement DeletedEle = doc.CreateElement("Deleted");
                // Deleted and Unactivatd are exclusive: status must equal the word exactly,
                // ignoring case; a missing status sets both false.
                DeletedEle.InnerText = (groupInfo["status"] == null ? "" : groupInfo["status"].InnerText.ToUpper()) == "DELETED"?"true":"false";
                group.AppendChild(DeletedEle);

                XmlElement UnactivatdEle = doc.CreateElement("Unactivatd");
                UnactivatdEle.InnerText = (groupInfo["status"] == null ? "" : groupInfo["status"].InnerText.ToUpper()) == "UNACTIVATED"?"true":"false";
                group.AppendChild(UnactivatdEle);

                XmlElement Field_name = doc.CreateElement("Field_name");
                Field_name.InnerText = "IOTA";
                group.AppendChild(Field_name);

                XmlElement MiscEle = doc.CreateElement("Misc");
                // grpRef, prefixes, grpName and dxcc are required; if any is missing the indexer
                // yields null and the whole import throws. A missing id attribute gives "".
                MiscEle.InnerText = groupInfo["dxcc"].GetAttribute("id");
                group.AppendChild(MiscEle);
            }
            return doc.InnerXml;
        }

        /// <summary>
        /// Joins the text of every island element under list with ", ", upper-cased with newlines
        /// removed. list must not be null: a group missing grpContent or grpExcludes makes the "as"
        /// cast yield null and this throws.
        /// </summary>
        private static string GetIslands(XmlElement list)
        {
            string islands = "";
            //get all islands items within the list element
            XmlNodeList lstIslands = list.GetElementsByTagName("island");
            if (lstIslands != null)
            {
                foreach (XmlElement island in lstIslands)
                {// add each value to the export element
                    islands += island.InnerText + ", ";   
                }
            }
            // Drops the trailing ", " left by the loop; an empty list stays "".
            if (!string.IsNullOrEmpty(islands)) { 
                islands = islands.Substring(0, islands.Length - 2); 
            }
            return islands.ToUpper().Replace("\n", "");
        }
    }
}
