/*
 * Reads the component catalogue XML into component entities and groups, and saves and loads the
 * user's work item tree as nested XML. LoadComponentsData parses Item nodes lazily through
 * CreateComponent, which calls one builder per part of an item, and reads Group nodes separately.
 * SaveUserWorkaroundXML writes each WorkItemValue and its WorkItemList recursively as nested Item
 * elements, with EntityData binary-serialised into a hex Data attribute. LoadUserWorkaroundXML
 * reverses this through BuildWorkItemValue, CreateWorkItemValue and HexStringToByteArray. Required
 * attributes are read with .Value directly, so a missing one throws NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Evritra.Briratec.Common.Constants;
using Evritra.Briratec.Entity;
using Evritra.Briratec.Entity.Enums;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// XML 数据帮助
    /// </summary>
    public static class XMLDataHelper
    {
        /// <summary>
        /// 加载 Diy 组件资源
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="componentsCache"></param>
        /// <returns></returns>
        public static bool LoadComponentsData(Stream stream,
            out Dictionary<string, ComponentEntity> componentsCache, out List<ComponentGroup> componentGroups)
        {
            componentsCache = new Dictionary<string, ComponentEntity>();
            var doc = new XmlDocument();
            doc.Load(stream);
            //加载组件的Items
            var list = doc.SelectNodes("//Root/Items/Item");
            // CreateComponent yields lazily, so malformed item XML throws during this loop, after
            // earlier components have already been added.
            foreach (var component in CreateComponent(list))
            {
                // The dictionary is keyed by ComponentType.ToString(). Two items with the same
                // type make Add throw ArgumentException, which aborts the load.
                componentsCache.Add(component.ComponentType.ToString(), component);
            }
            //加载组件的Group
            var nodeList = doc.SelectNodes("//ItemsGroups/Group");
            // The leading // matches Group elements under an ItemsGroups element at any depth, not
            // only under Root.
            componentGroups = LoadComponentGroup(nodeList);

            // Returns true on every path that completes; failures surface as exceptions.
            return true;
        }

        /// <summary>
        /// 加载组件分组数据
        /// </summary>
        /// <param name=" nodes "></param>
        /// <returns></returns>
        public static List<ComponentGroup> LoadComponentGroup(XmlNodeList nodes)
        {
            var groupList = new List<ComponentGroup>();
            ComponentGroup group;

            foreach (XmlNode node in nodes)
            {
                group = new ComponentGroup();
                // Name, ID and IconImagePath are all required on each Group. The list keeps
                // document order.
                group.GroupName = node.Attributes["Name"].Value;
                group.GroupID = node.Attributes["ID"].Value;
                group.IconImagePath = node.Attributes["IconImagePath"].Value;
                groupList.Add(group);
            }
            return groupList;
        }

        #region CreateComponent

        /// <summary>
        /// 创建组件
        /// </summary>
        /// <param name="list"></param>
        private static IEnumerable<ComponentEntity> CreateComponent(XmlNodeList list)
        {
            foreach (XmlNode node in list)
            {
                var componentEntity = new ComponentEntity();
                componentEntity.ComponentItem = CreateComponentItem(node);
                componentEntity.ComponentExtention = CreateComponentExtention(node);
                componentEntity.ComponentGroup = CreateComponentGroup(node);
                componentEntity.Function = CreateComponentFunction(node);
                componentEntity.ComponentTitle = CreateComponentTitle(node);

                yield return componentEntity;
            }
        }

        /// <summary>
        /// 创建组件项
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private static ComponentItem CreateComponentItem(XmlNode node)
        {
            // The six attributes read in this initialiser are required. IsUsing goes through
            // Convert.ToBoolean, which accepts true or false in any letter case and throws on
            // other text. ElementType must name an ElementType member, matched case-sensitively.
            var item = new ComponentItem
                           {
                               ComponentName = node.Attributes["ComponentName"].Value,
                               ComponentBackground = node.Attributes["ContainerBackground"].Value,
                               IsUsing = Convert.ToBoolean(node.Attributes["IsUsing"].Value),
                               ToolTip = node.Attributes["ToolTip"].Value,
                               ComponentKeyword = node.Attributes["ComponentKeyword"].Value,
                               ElementType =
                                   (ElementType)Enum.Parse(typeof(ElementType), node.Attributes["ElementType"].Value)
                           };

            // The connector visibilities are nullable: a missing attribute stores null rather than
            // false.
            if (node.Attributes["InputConnectorVisibility"] != null)
            {
                item.InputConnectorVisibility =
                    Convert.ToBoolean(node.Attributes["InputConnectorVisibility"].Value);
            }
            else
            {
                item.InputConnectorVisibility = null;
            }

            if (node.Attributes["OutputConnectorVisibility"] != null)
            {
                item.OutputConnectorVisibility =
                    Convert.ToBoolean(node.Attributes["OutputConnectorVisibility"].Value);
            }
            else
            {
                item.OutputConnectorVisibility = null;
            }

            // LibraryName, Reference, the two extra tooltips and IsLoginRelated keep their
            // defaults when absent. DependecySoftware is set to an empty string instead.
            if (node.Attributes["Library"] != null)
            {
                item.LibraryName = node.Attributes["Library"].Value;
            }

            if (node.Attributes["Reference"] != null)
            {
                item.Reference = node.Attributes["Reference"].Value;
            }

            if (node.Attributes["ToolTipSoftSupport"] != null)
            {
                item.ToolTipSoftSupport = node.Attributes["ToolTipSoftSupport"].Value;
            }

            if (node.Attributes["ToolTipLoginValidation"] != null)
            {
                item.ToolTipLoginValidation = node.Attributes["ToolTipLoginValidation"].Value;
            }

            if (node.Attributes["DependecySoftware"] != null)
            {
                item.DependecySoftware = node.Attributes["DependecySoftware"].Value;
            }
            else
            {
                item.DependecySoftware = string.Empty;
            }
            if (node.Attributes["IsLoginRelated"] != null)
            {
                item.IsLoginRelated = Convert.ToBoolean(node.Attributes["IsLoginRelated"].Value);
            }

            return item;
        }

        /// <summary>
        /// 创建组件函数
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private static ComponentFunction CreateComponentFunction(XmlNode node)
        {
            ComponentFunction funEntity = null;
            // Every Function child is parsed in turn, so when there are several the last one wins,
            // and with none the result is null. Inside it, each Paras child replaces the list, so
            // the last Paras is kept and Paras stays unset if there is none.
            if (node.HasChildNodes)
            {
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if (childNode.Name == "Function")
                    {
                        funEntity = new ComponentFunction
                                        {
                                            FunctionName = childNode.Attributes["Name"].Value,
                                            ReturnType = childNode.Attributes["ReturnType"].Value
                                        };
                        if (childNode.HasChildNodes)//生成参数
                        {
                            foreach (XmlNode childXmlNode in childNode)
                            {
                                if (childXmlNode.Name == "Paras")
                                {
                                    funEntity.Paras = new List<FunctionPara>();
                                    foreach (var funcPara in CreateComponentFunctionPara(childXmlNode.ChildNodes))
                                    {
                                        funEntity.Paras.Add(funcPara);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return funEntity;
        }

        /// <summary>
        /// 创建组件标题
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private static ComponentTitle CreateComponentTitle(XmlNode pNode)
        {
            // Only the first ComponentTitle child is used; no match returns null.
            if (pNode.HasChildNodes)
            {
                foreach (XmlNode node in pNode.ChildNodes)
                {
                    if (node.Name == "ComponentTitle")
                    {
                        var titleEntity = new ComponentTitle();
                        titleEntity.OutputTitle = node.Attributes["OutputTitle"].Value;
                        titleEntity.TitleFontSize = Convert.ToDouble(node.Attributes["FontSize"].Value);

                        string posMargin = node.Attributes["PositionMargin"].Value;
                        // PositionMargin needs at least four comma-separated numbers: "10,5,0,0"
                        // gives [10, 5, 0, 0]. Fewer parts throw IndexOutOfRangeException, and
                        // extra parts are ignored.
                        string[] margins = posMargin.Split(',');
                        titleEntity.PositionMargin = new List<double>
                            {
                                Convert.ToDouble(margins[0]),
                                Convert.ToDouble(margins[1]),
                                Convert.ToDouble(margins[2]),
                                Convert.ToDouble(margins[3])
                            };
                        return titleEntity;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 创建组件函数参数
        /// </summary>
        /// <param name="list"></param>
        private static IEnumerable<FunctionPara> CreateComponentFunctionPara(XmlNodeList list)
        {
            // Each child of Paras must carry ParaName and ParaType.
            foreach (XmlNode node in list)
            {
                var paraEntity = new FunctionPara();
                paraEntity.ParaName = node.Attributes["ParaName"].Value;
                paraEntity.ParaType = node.Attributes["ParaType"].Value;

                yield return paraEntity;
            }
        }

        /// <summary>
        /// 创建组件关系
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private static ComponentExtention CreateComponentExtention(XmlNode node)
        {
            //Extention
            ComponentExtention extEntity = null;
            // Only the first Extention child is used. DataType and IsMultiple keep their defaults
            // when absent, and a DataType value must name a DataType member.
            if (node.HasChildNodes)
            {
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if (childNode.Name == "Extention")
                    {
                        extEntity = new ComponentExtention();
                        extEntity.Title = childNode.Attributes["Title"].Value;
                        if (childNode.Attributes["DataType"] != null)
                        {
                            extEntity.DataType =
                                (DataType)Enum.Parse(typeof(DataType), childNode.Attributes["DataType"].Value);
                        }

                        if (childNode.Attributes["IsMultiple"] != null)
                        {
                            extEntity.IsMultiple = Convert.ToBoolean(childNode.Attributes["IsMultiple"].Value);
                        }

                        return extEntity;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 创建组件分组
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private static List<string> CreateComponentGroup(XmlNode node)
        {
            List<string> groups = null;
            //组件组
            if (node.HasChildNodes)
            {
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    // Each child's InnerText becomes one group name. With several Groups children
                    // the last replaces the list, and with none the result is null rather than
                    // empty.
                    if (childNode.Name == "Groups")
                    {
                        groups = new List<string>();
                        foreach (XmlNode child in childNode.ChildNodes)
                        {
                            groups.Add(child.InnerText);
                        }
                    }
                }
            }
            return groups;
        }

        #endregion

        #region Workaround XML

        /// <summary>
        /// 保存用户的创作
        /// </summary>
        /// <param name=" items "></param>
        /// <param name=" path "></param>
        public static void SaveUserWorkaroundXML(List<WorkItemValue> items, string path)
        {
            // Items is the root, and each top-level work item becomes an Item under it.
            // XDocument.Save creates or overwrites the file at path.
            var xdoc = new XDocument();
            var root = new XElement("Items");
            xdoc.Add(root);
            CreateWorkItemXML(items, root);
            xdoc.Save(path);
        }

        /// <summary>
        /// 生成XML的元素
        /// </summary>
        /// <param name=" items "></param>
        private static void CreateWorkItemXML(List<WorkItemValue> items, XElement element)
        {
            foreach (var item in items)
            {
                string data = string.Empty;
                // A null EntityData is stored as an empty Data attribute.
                if (item.EntityData != null)
                {
                    var sb = EntityHelper.BinarySerialize<object>(item.EntityData);
                    data = ByteArrayToHexString(sb);
                }

                // Top and Left are formatted by XAttribute through XmlConvert, which matches the
                // (double) cast used when loading, so the round trip does not depend on culture.
                var itemElement = new XElement("Item", new XAttribute("ID", item.ComponentID),
                     new XAttribute("Name", item.ComponentName),
                     new XAttribute("Top", item.Top),
                     new XAttribute("Left", item.Left),
                     new XAttribute("Data", data),
                     new XAttribute("Index", item.ConnectorStubIndex));

                // The element is added before recursing, so child items nest inside their parent
                // Item. A null WorkItemList throws in the recursive foreach.
                element.Add(itemElement);
                //item
                CreateWorkItemXML(item.WorkItemList, itemElement);
            }
        }

        /// <summary>
        /// 加载XML
        /// </summary>
        /// <param name=" path "></param>
        /// <param name=" 返回WorkItemValue列表 "></param>
        public static List<WorkItemValue> LoadUserWorkaroundXML(string path)
        {
            var xdc = XDocument.Load(path);
            var list = new List<WorkItemValue>();
            // Each top-level Item starts its own recursion. tempList always ends with exactly that
            // one root value, and its descendants sit in its WorkItemList, not in the returned
            // list.
            foreach (var element in xdc.Root.Elements())
            {
                var tempList = new List<WorkItemValue>();
                BuildWorkItemValue(element, tempList);
                list.AddRange(tempList);
            }
            return list;
        }

        /// <summary>
        /// 构造WorkItemValue
        /// </summary>
        /// <param name=" pValues "></param>
        /// <param name=" element "></param>
        private static void BuildWorkItemValue(XElement element, List<WorkItemValue> list)
        {
            // Children are attached depth-first into the new value's WorkItemList, mirroring the
            // nesting written by CreateWorkItemXML.
            var value = CreateWorkItemValue(element);
            list.Add(value);
            foreach (var childElement in element.Elements())
            {
                BuildWorkItemValue(childElement, value.WorkItemList);
            }
        }

        /// <summary>
        /// 从XML中的item 获取 WorkItemValue
        /// </summary>
        /// <param name=" element "></param>
        private static WorkItemValue CreateWorkItemValue(XElement element)
        {
            string id = element.Attribute("ID").Value;
            string name = element.Attribute("Name").Value;
            // The explicit (double) conversion parses with XmlConvert, so a value such as 12.5
            // loads the same under any culture.
            double top = (double)element.Attribute("Top");
            double left = (double)element.Attribute("Left");
            int index = Convert.ToInt32(element.Attribute("Index").Value);
            string data = element.Attribute("Data").Value;

            // An empty Data attribute, written for a null EntityData, decodes here to a
            // zero-length array. A deserialised object that is not a SpreadUnitEntitiesBase
            // becomes null through the as cast.
            var hexData = HexStringToByteArray(data);
            var entity = EntityHelper.BinaryDeserialize<object>(hexData) as SpreadUnitEntitiesBase;

            var wiv = new WorkItemValue
                          {
                              ComponentID = id,
                              Left = left,
                              Top = top,
                              ComponentName = name,
                              EntityData = entity,
                              ConnectorStubIndex = index,
                              WorkItemList = new List<WorkItemValue>()
                          };
            return wiv;
        }

        /// <summary>
        /// 二进制转String
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        private static string ByteArrayToHexString(byte[] bytes)
        {
            // Null or empty input throws. Otherwise each byte becomes two upper-case hex digits,
            // so {0x0A, 0xFF} gives "0AFF".
            if (bytes == null || (bytes.Length == 0))
            {
                throw new ArgumentException("bytes [] 参数出错");
            }
            var sb = new StringBuilder(2 * bytes.Length);
            for (int i = 0; i < bytes.Length; i++)
            {
                sb.AppendFormat("{0:X2}", bytes[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// 将十六进制字符串转为字节数组
        /// </summary>
        /// <param name="strHexString">十六进制字符串</param>
        /// <returns></returns>
        private static byte[] HexStringToByteArray(string strHexString)
        {
            // 原始字符倍日轿数
            int iLen = strHexString.Length;
            // 字符倍日轿数得是2的倍数
            if (iLen % 2 != 0)
            {
                throw (new Exception("HexString 字符出错!!"));
            }
            // 目标数组大小
            int arrLen = iLen / 2;
            //目标函数
            var outArray = new byte[arrLen];
            // Each pair of characters is parsed as base 16, so "0AFF" gives {0x0A, 0xFF}. An odd
            // length has already thrown above, and a non-hex pair throws FormatException from
            // Convert.ToByte.
            for (int i = 0; i < arrLen; i++)
            {
                outArray[i] = Convert.ToByte(strHexString.Substring(i * 2, 2), 16);
            }
            return outArray;
        }
        #endregion
    }
}
