// Stand-in for QFramework's Describer: gathers a described head and its lines and logs them together at end().
using System.Text;
using UnityEngine;

namespace QFramework
{
    public class Describer
    {
        readonly StringBuilder text;

        public Describer(string head)
        {
            text = new StringBuilder(head);
        }

        public void write(string line)
        {
            text.Append('\n').Append(line);
        }

        public void end()
        {
            Debug.Log(text.ToString());
        }
    }
}
