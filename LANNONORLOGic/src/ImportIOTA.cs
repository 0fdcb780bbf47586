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

            // create XML declaration 
            XmlDocument doc = new XmlDocument();
            doc.CreateXmlDeclaration("1.0", "utf-8", null);

            //ceate actual elements
            XmlElement MyXML = doc.CreateElement("Groups");
            XmlDeclaration xmldecl;
            xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
            // DocumentElement is still null here, so the declaration is appended first and
            // precedes the Groups root.
            doc.InsertBefore(xmldecl, doc.DocumentElement);
            doc.AppendChild(MyXML);
             
            // get all the groups from the XML DOC
            XmlNodeList lstCity = XMLDATA.GetElementsByTagName("groupInfo");

            foreach (XmlNode city in lstCity)
            {
                // Add this County
                XmlElement newData = doc.CreateElement("Group");               
                doc.DocumentElement.AppendChild(newData);

                // Add the Reference
                XmlElement County = doc.CreateElement("value");
                County.InnerText = city["grpRef"].InnerText;
                newData.AppendChild(County);

                // Add the county name to the storage
                XmlElement County_Name = doc.CreateElement("Descr");
                 // Note the spaces already in this text: with a comment the description ends "name
                 // prefixes  (COMMENT)", without one it ends in a single trailing space.
                 string AKA = city["grpComment"] == null ? "" : " (" + city["grpComment"].InnerText.Trim().ToUpper() + ")";
                string prefixes = city["prefixes"].InnerText.ToUpper();
                if (prefixes == "VARIOUS") 
                { 
                    prefixes = "VARIOUS PREFIXES"; 
                }
                // Only the first prefix before a ";" is kept, e.g. "VK;VK9" gives "VK".
                if (prefixes.IndexOf(";") >= 0) 
                { 
                    prefixes = prefixes.Substring(0, prefixes.IndexOf(";")); 
                } 
                County_Name.InnerText = city["grpName"].InnerText.ToUpper() + " " + prefixes + " " + AKA.ToUpper();
                newData.AppendChild(County_Name);

                // Create the comments - this is the list of islands in the group
                XmlElement CommentEle = doc.CreateElement("Comment");                
                CommentEle.InnerText = GetIslands(city["grpContent"] as XmlElement);
                newData.AppendChild(CommentEle);

                // Create the excludes - this is the list of islands which are also members of another grop
                XmlElement ExcludesEle = doc.CreateElement("Excludes");
                ExcludesEle.InnerText = GetIslands(city["grpExcludes"] as XmlElement);
                newData.AppendChild(ExcludesEle);
                
                XmlElement DeletedEle = doc.CreateElement("Deleted");
                // Deleted and Unactivatd are exclusive: status must equal the word exactly,
                // ignoring case; a missing status sets both false.
                DeletedEle.InnerText = (city["status"] == null ? "" : city["status"].InnerText.ToUpper()) == "DELETED"?"true":"false";
                newData.AppendChild(DeletedEle);

                XmlElement UnactivatdEle = doc.CreateElement("Unactivatd");
                UnactivatdEle.InnerText = (city["status"] == null ? "" : city["status"].InnerText.ToUpper()) == "UNACTIVATED"?"true":"false";
                newData.AppendChild(UnactivatdEle);

                XmlElement Field_name = doc.CreateElement("Field_name");
                Field_name.InnerText = "IOTA";
                newData.AppendChild(Field_name);

                XmlElement MiscEle = doc.CreateElement("Misc");
                // grpRef, prefixes, grpName and dxcc are required; if any is missing the indexer
                // yields null and the whole import throws. A missing id attribute gives "".
                MiscEle.InnerText = city["dxcc"].GetAttribute("id");
                newData.AppendChild(MiscEle);
            }
            return doc.InnerXml;
        }

        /// <summary>
        /// Joins the text of every island element under E with ", ", upper-cased with newlines
        /// removed. E must not be null: a group missing grpContent or grpExcludes makes the "as"
        /// cast yield null and this throws.
        /// </summary>
        private static string GetIslands(XmlElement E)
        {
            string sb = "";
            //get all islands items within the list element
            XmlNodeList lstIslands = E.GetElementsByTagName("island");
            if (lstIslands != null)
            {
                foreach (XmlElement ePhotoSize in lstIslands)
                {// add each value to the export element
                    sb += ePhotoSize.InnerText + ", ";   
                }
            }
            // Drops the trailing ", " left by the loop; an empty list stays "".
            if (!string.IsNullOrEmpty(sb)) { 
                sb = sb.Substring(0, sb.Length - 2); 
            }
            return sb.ToUpper().Replace("\n", "");
        }
    }
}
