/*
 * Carries a type and a label, both set once by the constructor and read-only afterwards, for a
 * property drawer to read from the tagged field.
 */
using UnityEngine;

namespace MMT
{
    public class StreamingAssetsLinkAttribute : PropertyAttribute {
        public StreamingAssetsLinkAttribute( System.Type a_type, string a_label) {
            LinkType = a_type;
            Label = a_label;
        }

        public System.Type LinkType{ get; private set; }
        public string Label{ get; private set; }
    }

}
