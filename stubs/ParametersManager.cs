// Stand-in for the maker's parameter manager (ParametersManager), which cannot be had here: a
// brick that holds device models, their named groups and the parameters in each group.
namespace ParametersManager.Valorizations.Parameters
{
    /// <summary>
    /// A device parameter, known by its id.
    /// </summary>
    public interface IParameter
    {
        string Id { get; }
    }

    /// <summary>
    /// A parameter that a caller puts into a model's group.
    /// </summary>
    public class Parameter : IParameter
    {
        public Parameter(string id)
        {
            this.Id = id;
        }

        public string Id { get; }
    }
}

namespace ParametersManager.Architecture
{
    using System.Collections.Generic;
    using ParametersManager.Valorizations.Parameters;

    /// <summary>
    /// Holds the device models by name; GetModel creates a model on first use so that a caller
    /// can fill it.
    /// </summary>
    public class ParametersManagerBrick
    {
        private readonly Dictionary<string, ParameterModel> models = new Dictionary<string, ParameterModel>();

        public ParameterModel GetModel(string name)
        {
            ParameterModel model;
            if (!this.models.TryGetValue(name, out model))
            {
                model = new ParameterModel();
                this.models[name] = model;
            }

            return model;
        }
    }

    /// <summary>
    /// A device model: its groups by name; GetGroup creates a group on first use.
    /// </summary>
    public class ParameterModel
    {
        private readonly Dictionary<string, ParameterGroup> groups = new Dictionary<string, ParameterGroup>();

        public ParameterGroup GetGroup(string name)
        {
            ParameterGroup group;
            if (!this.groups.TryGetValue(name, out group))
            {
                group = new ParameterGroup();
                this.groups[name] = group;
            }

            return group;
        }
    }

    /// <summary>
    /// A group of parameters, in the order they were added.
    /// </summary>
    public class ParameterGroup
    {
        private readonly List<IParameter> parameters = new List<IParameter>();

        public void AddParameter(IParameter parameter)
        {
            this.parameters.Add(parameter);
        }

        /// <summary>
        /// Returns a copy of the group's parameters as a List&lt;IParameter&gt;.
        /// </summary>
        public IList<IParameter> GetParameters()
        {
            return new List<IParameter>(this.parameters);
        }
    }
}
