/*
 * Holds one popup message: its id, popup time, text and numeric close type, with
 * //Messages/Message given as the attribute's mapping path.
 */
using System;

namespace Evritra.Portal.Models {
    [XmlParseMappingSetting(MappingPath = "//Messages/Message")]
    public class PopupMessage {
        public string MessageId {
            get;
            set;
        }
        public DateTime PopupTime {
            get;
            set;
        }
        public string Value {
            get;
            set;
        }
        public int CloseType {
            get;
            set;
        }
    }
}
