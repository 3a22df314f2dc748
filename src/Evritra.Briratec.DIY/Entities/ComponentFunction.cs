/*
 * Serializable description of a component's function: a name, a return type held as a string, and
 * a parameter list whose entries each carry a name and a type string.
 */
using Evritra.Briratec.Entity.Enums;
using System;
using System.Collections.Generic;

namespace Evritra.Briratec.DIY
{
    [Serializable]
    public class ComponentFunction
    {
        private List<FunctionPara> paras;

        public string FunctionName { get; set; }
        
        public string ReturnType { get; set; }
 
        public List<FunctionPara> Paras 
        {
            get
            {
                // Created on first read, so Paras never returns null, even after it is set to
                // null.
                if (paras == null)
                {
                    paras = new List<FunctionPara>();
                }
                return paras;
            }
            set
            {
                paras = value;
            }
        }      
    }

    [Serializable]
    public class FunctionPara 
    {
        public string ParaName { get; set; }

        public string ParaType { get; set; }
    }
}
