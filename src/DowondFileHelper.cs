/*
 * Upload rules limited to document and archive extensions; the inherited checks compare lowercased
 * extensions against this list.
 */
using System.Collections.Generic;

namespace Common
{
    public class DowondFileHelper : FileHelperBase
    {
        public DowondFileHelper()
        {
            listAllowFileExtension = new List<string>(new string[]
            { 
                ".pdf", ".doc", ".docx", ".pptx", ".ppt", ".xls", ".xlsx", ".rar", ".zip"
            });
        }
    }
}
