/*
 * XML helpers: an instance query, a static append helper and a private sorter. The query loads a
 * document from disk, selects nodes with an XPath expression, and keeps those whose named
 * attribute equals a given value. The append helper builds an element with attributes and optional
 * text and adds it under a given node; saving the XmlDocument is left to the caller. The sorter
 * orders nodes by an integer attribute. Like cMethods, this class calls LicenseGuard.mValidate in
 * its static field initializer.
 */
using System.Xml;
using System.Collections.Generic;

namespace elriNex
{

    /// <summary>
    /// XML帮助器类
    /// </summary>
    public sealed class cXMLHelper
    {
        //当无法确认调用该类时，该静态字段做检测之用（禁止在该类中使用该字段）
        private static int validate = LicenseGuard.mValidate();

        /// <summary>
        /// 获得一个指定特性和该特性的值的节点
        /// </summary>
        /// <param name="pAttributeName">属性名称</param>
        /// <param name="pAttributeValue">属性的值</param>
        /// <param name="pXmlDocumentPath">Xml文档路径</param>
        /// <param name="pControlPath">控制path</param>
        /// <returns>指定特性和该特性的值的节点,如果没有满足条件的节点则返回空集合</returns>
        public List<XmlNode> mGetAnAppointedNode(string pAttributeName, string pAttributeValue, string pXmlDocumentPath, string pControlPath)
        {
            List<XmlNode> lResult = new List<XmlNode>();
            XmlDocument xDoc = new XmlDocument();
            // A missing file or malformed XML throws here, and it is not caught.
            xDoc.Load(pXmlDocumentPath);
            XmlNodeList xnl = xDoc.SelectNodes(pControlPath);
            foreach (XmlNode node in xnl)
            {
                // The null-conditional accesses cover nodes that have no attribute collection,
                // such as text nodes, and nodes without the named attribute. Both give null, so
                // passing a null pAttributeValue selects exactly those nodes.
                string attributeValue = node.Attributes?[pAttributeName]?.Value;
                if (attributeValue == pAttributeValue)
                {
                    lResult.Add(node);
                }
            }
            return lResult;
        }

        /// <summary>
        /// 向指定节点添加一个子节点。
        /// </summary>
        /// <param name="xDoc">一个XmlDocument</param>
        /// <param name="pAppointedNode">指定节点</param>
        /// <param name="pSubNodeTagName">子节点标签名称</param>
        /// <param name="pInnerText">子节点文本</param>
        /// <param name="pAttributes">节点特性值集合</param>
        /// <param name="pNewNode">返回的一个新的节点</param>
        /// <returns>如果添加成功则返回true</returns>
        public static bool mAddNodeToAppointedNode(XmlDocument xDoc, XmlNode pAppointedNode,
            string pSubNodeTagName, string pInnerText, Dictionary<string, string> pAttributes, ref XmlNode pNewNode)
        {
            bool lResult = false;
            try
            {
                // A null attribute dictionary is treated as empty, so a bare element is created.
                pAttributes = pAttributes == null ? new Dictionary<string, string>() : pAttributes;
                Dictionary<string, string>.KeyCollection attributeKeys = pAttributes.Keys;
                XmlAttribute xa = null;
                List<XmlAttribute> lAttributes = new List<XmlAttribute>();
                foreach (string attributeKey in attributeKeys)
                {
                    string attributeValue = pAttributes[attributeKey];
                    // Attributes and the element are created by xDoc. xDoc must therefore be
                    // pAppointedNode's owner document, or AppendChild throws ArgumentException,
                    // which the catch wraps.
                    xa = xDoc.CreateAttribute(attributeKey);
                    xa.Value = attributeValue;
                    lAttributes.Add(xa);
                }

                XmlElement xml = xDoc.CreateElement(pSubNodeTagName);
                foreach (XmlAttribute lAttribute in lAttributes)
                {
                    xml.Attributes.Append(lAttribute);
                }
                // An empty or null pInnerText leaves the new element without child text.
                if (!string.IsNullOrEmpty(pInnerText))
                {
                    xml.InnerText = pInnerText;
                }

                // The ref parameter is set before the element is appended. Callers should use it
                // only when the method returns true.
                pNewNode = xml;
                pAppointedNode.AppendChild(xml);
                lResult = true;
            }
            catch (System.Exception exc)
            {
                lResult = false;
                // Every failure is rethrown wrapped, so the method never returns false in
                // practice.
                throw new System.Exception("执行添加节点时出错," + exc.Message, exc);
            }
            return lResult;
        }



        /// <summary>
        /// 排序类别类(根据排序序号属性排序)
        /// </summary>
        /// <param name="xnl"></param>
        /// <param name="pSequenceAttributeName">排序序号属性名称</param>
        /// <returns></returns>
        private List<XmlNode> mSortCategory(XmlNodeList xnl, string pSequenceAttributeName)
        {

            // Insertion sort that scans the result list from its end. For values 3, 1, 2 the list
            // becomes [3], then [1,3], then [1,2,3]. A node goes after existing nodes with an
            // equal value (<=), so ties keep their original order.
            List<XmlNode> lXmlNodeList = new List<XmlNode>();
            try
            {
                for (int i = 0; i < xnl.Count; i++)
                {
                    string strValueOfCurrentNode = xnl[i].Attributes[pSequenceAttributeName].Value;
                    // An empty attribute value counts as 0. A missing attribute throws
                    // NullReferenceException, and a non-numeric value throws FormatException; both
                    // are wrapped by the catch.
                    int currentSequence = string.IsNullOrEmpty(strValueOfCurrentNode) ? 0 : System.Convert.ToInt32(strValueOfCurrentNode);
                    if (lXmlNodeList.Count != 0)
                    {
                        for (int j = lXmlNodeList.Count - 1; j > -1; j--)
                        {
                            if (lXmlNodeList[j] != null)
                            {
                                string strSequenceOfXmlNodeList = lXmlNodeList[j].Attributes[pSequenceAttributeName].Value;
                                int sequenceOfXmlNodeList = string.IsNullOrEmpty(strSequenceOfXmlNodeList) ? 0 : System.Convert.ToInt32(strSequenceOfXmlNodeList);
                                if (sequenceOfXmlNodeList <= currentSequence)
                                {
                                    lXmlNodeList.Insert(j + 1, xnl[i]);
                                    break;
                                }
                                else
                                {
                                    // Reaching index 0 without a smaller-or-equal value means
                                    // every node already placed is larger, so the new node goes
                                    // first.
                                    if (j == 0)
                                    {
                                        lXmlNodeList.Insert(j, xnl[i]);
                                    }
                                }
                            }
                            else
                            {
                                lXmlNodeList.Remove(lXmlNodeList[j]);
                            }
                        }
                    }
                    else
                    {
                        lXmlNodeList.Add(xnl[i]);
                    }
                }
            }
            catch (System.Exception exc)
            {
                throw new System.Exception("执行添加节点时出错," + exc.Message, exc);
            }
            return lXmlNodeList;
        }//end method 排序类别类(根据排序序号属性排序)私有方法
    }//end class
}
