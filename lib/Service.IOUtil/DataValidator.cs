/*
 * Loads range-and-step rules for named, indexed controls from XML files into one in-memory list,
 * then answers lookups by control name and index. InitialArray must run first. It replaces the
 * whole list, so rules from an earlier call are gone, and SearchElement only sees what the last
 * load read. GetDecimalPlaces does not use the list; it derives a display precision from a step
 * value.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Service.IOUtil
{
    /// <summary>
    /// 参数校验项：控件名、序号、范围与步进
    /// </summary>
    public class DataValidateElement
    {
        public string Name { get; set; }
        public int Index { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }
        public double Step { get; set; }
        public bool IncludeMin { get; set; }
        public bool IncludeMax { get; set; }
    }

    /// <summary>
    /// 控件的取值范围
    /// </summary>
    public class ParamValid
    {
        public decimal Maximum { get; set; }
        public decimal Minimum { get; set; }
        public decimal Increment { get; set; }
        public int DecimalPlaces { get; set; }
    }

    /// <summary>
    /// 读取参数校验文件（ConfigFiles\DataValidateFiles\*.xml）
    /// </summary>
    public class DataValidator
    {
        /// <summary>
        /// Rules from every loaded file, in file order and then element order. Entries that share a
        /// name and index are kept side by side.
        /// </summary>
        private readonly List<DataValidateElement> elements = new List<DataValidateElement>();

        public void InitialArray(List<string> files)
        {
            elements.Clear();
            // Paths that don't exist are skipped without error. A file that fails to parse, or
            // lacks a numeric or boolean attribute, throws; the rules added before it stay in the
            // list.
            foreach (string file in files.Where(File.Exists))
            {
                //按文件路径读取（与 File.Exists 一致），不按 URI 解析
                using (FileStream stream = File.OpenRead(file))
                foreach (XElement node in XDocument.Load(stream).Root.Elements("Element"))
                {
                    elements.Add(new DataValidateElement
                    {
                        Name = (string)node.Attribute("Name"),
                        Index = (int)node.Attribute("Index"),
                        Min = (double)node.Attribute("Min"),
                        Max = (double)node.Attribute("Max"),
                        Step = (double)node.Attribute("Step"),
                        IncludeMin = (bool)node.Attribute("IncludeMin"),
                        IncludeMax = (bool)node.Attribute("IncludeMax")
                    });
                }
            }
        }

        public List<DataValidateElement> SearchElement(string controlName, int index)
        {
            // Names are compared exactly and case-sensitively. No match gives an empty list, and
            // matching entries from several files all come back.
            return elements.Where(e => e.Name == controlName && e.Index == index).ToList();
        }

        public int GetDecimalPlaces(double step)
        {
            // Formats with up to ten decimals, trailing zeros dropped, in invariant culture so the
            // separator is always '.'. Example: 0.05 gives "0.05", with the point at 1, so 4 - 1 -
            // 1 = 2 places; 1.0 gives "1" and 0 places.
            string text = step.ToString("0.##########", CultureInfo.InvariantCulture);
            int point = text.IndexOf('.');
            return point < 0 ? 0 : text.Length - point - 1;
        }
    }
}
