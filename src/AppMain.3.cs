// The serialization binder of AppMain.cs, kept apart until the rest of that file builds.
using System;
using System.Diagnostics;
using System.Reflection;

/// <summary>
/// Maps serialized type and assembly names onto the assemblies loaded now, so binary-serialized
/// data written under other assembly versions can still be deserialized.
/// </summary>
internal sealed class VersionTolerantSerializationBinder: System.Runtime.Serialization.SerializationBinder
{
  public override System.Type BindToType(string assemblyName, string typeName)
  {
    AssemblyName commonAssembly = typeof(VelleNix.AssemblyReferenceDummy).Assembly.GetName();
    AssemblyName executingAssembly = Assembly.GetExecutingAssembly().GetName();
    AssemblyName displayAssembly = typeof(Microsoft.Research.DynamicDataDisplay.RenderTo).Assembly.GetName();
    string commonAssemblyName = commonAssembly.ToString();
    string executingAssemblyName = executingAssembly.ToString();

    System.Text.RegularExpressions.Regex commonPattern = new System.Text.RegularExpressions.Regex(StringResolver.A(-1284901631));
    // Type names carry embedded assembly-qualified generic arguments, so the version inside the
    // type name is rewritten as well as the assembly name.
    if (commonPattern.IsMatch(typeName))
      typeName = commonPattern.Replace(typeName, StringResolver.A(-1284901429) + commonAssembly.Version.ToString());
    if (commonPattern.IsMatch(assemblyName))
      assemblyName = commonAssemblyName;

    // The same replacements are applied to both names so a type name and its assembly name stay
    // consistent before they are recombined.
    typeName = typeName.Replace(StringResolver.A(-1284901424), StringResolver.A(-1284901403));
    assemblyName = assemblyName.Replace(StringResolver.A(-1284901424), StringResolver.A(-1284901403));
    typeName = typeName.Replace(StringResolver.A(-1284901493), StringResolver.A(-1284901403));
    assemblyName = assemblyName.Replace(StringResolver.A(-1284901493), StringResolver.A(-1284901403));

    System.Text.RegularExpressions.Regex executingPattern = new System.Text.RegularExpressions.Regex(executingAssembly.Name + StringResolver.A(-1284901480));
    if (executingPattern.IsMatch(assemblyName))
      assemblyName = executingAssemblyName;
    // Applied unconditionally to the type name, since generic arguments from the executing
    // assembly can appear even when the outer assembly is a different one.
    typeName = executingPattern.Replace(typeName, executingAssembly.Name + StringResolver.A(-1284901452) + executingAssembly.Version.ToString());

    System.Text.RegularExpressions.Regex displayPattern = new System.Text.RegularExpressions.Regex(StringResolver.A(-1284901285));
    if (displayPattern.IsMatch(assemblyName))
      assemblyName = displayAssembly.ToString();
    typeName = displayPattern.Replace(typeName, StringResolver.A(-1284901371) + displayAssembly.Version.ToString());

    // Returns null when no loaded type matches; the formatter then decides how to handle an
    // unresolved type. Breaking only under an attached debugger leaves release behaviour
    // unchanged.
    System.Type result = System.Type.GetType(string.Format(StringResolver.A(-1284901318), typeName, assemblyName));
    if (result == null && Debugger.IsAttached)
      Debugger.Break();
    return result;
  }
  /// <summary>
  /// Serialization keeps the default names; only reading is remapped.
  /// </summary>
  public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
  {
    base.BindToName(serializedType, out assemblyName, out typeName);
  }
}
