/*
 * Builds a small XML script for one action call on a chosen component and returns it as indented
 * UTF-8 text. CreateScript creates a fresh XmlDocument in _XmlDoc, then adds a reference element,
 * an optional def_para for the slide trigger, and a statements block. That block holds an optional
 * library-ready check followed by the function element. CreateTextNode turns the parameter entity
 * into para elements, and CreateParaElement formats each value. The helpers all build nodes from
 * _XmlDoc, so they only work while a CreateScript call has set it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Controls;
using System.Xml;
using Evritra.Briratec.Entity;
using Evritra.Briratec.Entity.Enums;

namespace Evritra.Briratec.DIY
{
    public class ScriptCreater
    {
        private XmlDocument _XmlDoc;
        private static string _strNodeScript = "def_script";
        private static string _strNodeState = "statements";
        private static string _strNodeFun = "function";
        private static string _strNodeParameter = "para";
        private static string _strAttriName = "name";
        private static string _strAttriReference = "reference";
        private static string _strDefPara = "def_para";
        private static string _strType = "type";

        /// <summary>
        /// 建立语音指令
        /// </summary>
        /// <param name="action"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public string CreateScript(ComponentEntity action, SpreadUnitEntitiesBase parameter, string triggerName)
        {
            #region .Create scripts.
            //library_source--def_script.@@
            _XmlDoc = new XmlDocument();
            // Resulting shape: def_script holds reference, then an optional def_para, then
            // statements, whose function child carries the para elements.
            var scriptNode = _XmlDoc.CreateElement(_strNodeScript);
            //library_source--def_script--reference.@@
            var referenceNode = _XmlDoc.CreateElement(_strAttriReference);
            referenceNode.SetAttribute(_strAttriName, action.ComponentItem.Reference);
            scriptNode.AppendChild(referenceNode);

            // Upper-casing makes the match case-insensitive, and a null triggerName throws here.
            // The slide trigger declares a boolean script parameter named toRight.
            if (triggerName.ToUpper() == "SLIDE_1F_MIDDLE")//如果是滑动事件
            {
                //library_source--def_script--def_para.@@
                var defParaNode = _XmlDoc.CreateElement(_strDefPara);
                defParaNode.SetAttribute(_strAttriName, "toRight");
                defParaNode.SetAttribute(_strType, "bool");
                scriptNode.AppendChild(defParaNode);
            }
            //library_source--def_script--stateMents.@@
            var stateNode = _XmlDoc.CreateElement(_strNodeState);
            // For SetWallpaper, a CheckLibraryReady call with the argument 1000 goes into the same
            // statements block ahead of the main function element.
            if (action.ComponentType == ComponentType.SetWallpaper)//对于设壁纸 ，需要检测库
            {
                //library_source--def_script--statements.@@
                var nodeFun = _XmlDoc.CreateElement("function");
                nodeFun.SetAttribute("name", "Evritra.SlideBarNav.SlideBarNavLibrary.CheckLibraryReady");
                //library_source--def_script--statements--para.@@
                var nodePara = _XmlDoc.CreateElement("para");
                nodePara.InnerText = "1000";
                nodeFun.AppendChild(nodePara);
                stateNode.AppendChild(nodeFun);
            }
            //library_source--def_script--statements--Function.@@
            var funNode = CreateFunNode(action.Function.FunctionName.ToString(), action.ComponentItem.LibraryName);
            // A null parameter gives a function element with no para children.
            if (parameter != null)
            {
                //Create Fun para@@
                List<XmlElement> nodeParameter = CreateTextNode(_strNodeParameter, parameter, action.ComponentType.ToString());
                foreach (XmlElement para in nodeParameter)
                {
                    funNode.AppendChild(para);
                }
            }
            stateNode.AppendChild(funNode);
            scriptNode.AppendChild(stateNode);
            #endregion
            _XmlDoc.AppendChild(scriptNode);
            return XmlToString(_XmlDoc);
        }

        /// <summary>
        /// 创建节点
        /// </summary>
        /// <param name="strFunName">语音处理函数</param>
        /// <param name="strLibName">库的名称</param>
        /// <returns></returns>
        private XmlElement CreateFunNode(string strFunName, string strLibName)
        {
            XmlElement funNode = _XmlDoc.CreateElement(_strNodeFun);
            funNode.SetAttribute(_strAttriName, strFunName);
            return funNode;
        }
        /// <summary>
        /// 创建节点
        /// </summary>
        /// <param name="strNodeName">节点名称</param>
        /// <param name="strContent">节点要写入的内容</param>
        /// <param name="strFunName">处理语音的函数名</param>
        /// <returns></returns>
        private List<XmlElement> CreateTextNode(string strNodeName, SpreadUnitEntitiesBase entityData, string actionName)
        {
            var rtnList = new List<XmlElement>();

            // Mail and LED entities are matched by type and expand to several positional paras in
            // a fixed order, 4 and 6 of them. Every other case is chosen by actionName and gives
            // exactly one para.
            if (entityData is SendMailEntity)
            {
                var entity = entityData as SendMailEntity;
                rtnList.Add(CreateParaElement(entity.MailToAddr));
                rtnList.Add(CreateParaElement(entity.MailSubject));
                rtnList.Add(CreateParaElement(entity.MailContent));
                rtnList.Add(CreateParaElement(string.IsNullOrEmpty(entity.AttchmentLocation) ? string.Empty : entity.AttchmentLocation.Replace("\\", "\\\\")));
            }
            else if (entityData is SetLEDBrightnessEntity)
            {
                var entity = entityData as SetLEDBrightnessEntity;
                rtnList.Add(CreateParaElement(entity.LED1));
                rtnList.Add(CreateParaElement(entity.LED2));
                rtnList.Add(CreateParaElement(entity.LED3));
                rtnList.Add(CreateParaElement(entity.LED4));
                rtnList.Add(CreateParaElement(entity.LED5));
                rtnList.Add(CreateParaElement(entity.LED6));
            }
            else if (actionName == ComponentType.SwitchPage.ToString())
            {
                rtnList.Add(CreateParaElement(entityData.EntityData.ToString().Replace("\\", "\\\\")));
            }
            else if (actionName == ComponentType.StartEMC.ToString())
            {
                rtnList.Add(CreateParaElement(entityData.EntityData.ToString().Replace("\\", "\\\\")));
            }
            else if (actionName == ComponentType.SetWallpaper.ToString())
            {
                // EntityData must be a bool here, or the cast throws. True selects the forward
                // order constant and false the back one, and CreateParaElement writes both without
                // quotes.
                rtnList.Add(CreateParaElement((bool)entityData.EntityData ? "Evritra.SlideBarNav.WallPaperSWOrder.SLIDEBAR_WALLPAPER_ORDER_FORWARD" : "Evritra.SlideBarNav.WallPaperSWOrder.SLIDEBAR_WALLPAPER_ORDER_BACK"));
            }
            else
            {
                // The entity object itself is passed. It is not a string, List<int> or bool, so
                // CreateParaElement writes its ToString() result.
                rtnList.Add(CreateParaElement(entityData));
            }

            return rtnList;
        }
        /// <summary>
        /// XmlDocuNment to String
        /// </summary>
        /// <param name="XmlDoc"></param>
        /// <returns></returns>
        private string XmlToString(XmlDocument XmlDoc)
        {
            var stream = new MemoryStream();
            var XmlWriter = new XmlTextWriter(stream, Encoding.UTF8);
            XmlWriter.Formatting = Formatting.Indented;
            XmlDoc.Save(XmlWriter);

            var sr = new StreamReader(stream, Encoding.UTF8);
            // The position is reset to 0 so the reader starts at the written XML rather than after
            // it.
            stream.Position = 0;
            string str = sr.ReadToEnd();
            sr.Close();
            stream.Close();

            return str;
        }

        private XmlElement CreateParaElement(object paraValue)
        {
            var para = _XmlDoc.CreateElement("para");
            // Null becomes an empty string, which is then written as the quoted empty literal "".
            if (paraValue == null)
            {
                paraValue = string.Empty;
            }
            if (paraValue is string)
            {
                // Values starting with the wallpaper-order prefix are written raw. Every other
                // string is wrapped in double quotes with inner quotes escaped, so say "hi"
                // becomes "say \"hi\"".
                if (paraValue.ToString().StartsWith("Evritra.SlideBarNav.WallPaperSWOrder."))
                {
                    para.InnerText = paraValue.ToString();
                }
                else
                {
                    para.InnerText = "\"" + paraValue.ToString().Replace("\"", "\\\"") + "\"";
                }
            }
            else if (paraValue is List<int>)
            {
                // A List<int> becomes nested para > array type="int" > para holding the values
                // joined by commas, so {1, 2, 3} gives 1,2,3. An empty list leaves the inner para
                // empty.
                var paraChildArray = _XmlDoc.CreateElement("array");
                paraChildArray.SetAttribute("type", "int");

                para.AppendChild(paraChildArray);

                var paraChildNode = _XmlDoc.CreateElement("para");
                foreach (int i in (paraValue as List<int>))
                {
                    paraChildNode.InnerText += i + ",";
                }
                paraChildNode.InnerText = paraChildNode.InnerText.TrimEnd(',');

                paraChildArray.AppendChild(paraChildNode);
            }
            else if (paraValue is bool)
            {
                // Bool values are lower-cased to true or false. Numbers and any other objects use
                // ToString().
                para.InnerText = paraValue.ToString().ToLower();
            }
            else
            {
                para.InnerText = paraValue.ToString();
            }
            return para;
        }
    }
}
