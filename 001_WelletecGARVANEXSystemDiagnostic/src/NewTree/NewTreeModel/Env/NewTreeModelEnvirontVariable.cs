/*
 * Builds the variables subtree. The root holds one child per Variable, named by the variable's
 * name. Each child has two leaves that give the variable's name and value under Russian captions.
 * A null list leaves the root with no children.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System.Collections.Generic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel.Env
{
    public class NewTreeModelEnvirontVariable : NewTreeModelBase
    {
        private const string generalModel = "Переменные";

        public NewTreeModelEnvirontVariable(List<Variable> variable) :
            base("Переменные", "", generalModel, false, true)
        {
            if (variable != null)
            {
                SetCapacityChild(variable.Count);
                foreach (Variable item in variable)
                    AddChild(AddVariable(item));
            }
        }

        NewTreeModelBase AddVariable(Variable variable)
        {
            NewTreeModelBase variableModel = new NewTreeModelBase(variable.Name, "", generalModel, true, true);
            // A capacity of two matches the two leaves added below.
            variableModel.SetCapacityChild(2);

            variableModel.AddChild(new NewTreeModelBase("Название переменной", variable.Name, generalModel, true, true));
            variableModel.AddChild(new NewTreeModelBase("Значение переменной", variable.Value, generalModel, true, true));
            return variableModel;
        }
    }
}
