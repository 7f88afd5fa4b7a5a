// Does the part of the IIS or Windows-service host that runs the services in production, and no more:
// it creates the real service class (configured by App.config), reads one request a line,
// "OperationName [json array of arguments]", calls that operation of the service contract, awaits it
// and prints its result as one JSON line.
using System;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiteNia.ServiceHost
{
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            // The first argument names the service; with no argument, the MiteNia.Gestion.Service
            // assembly is loaded.
            string name = args.Length > 0 ? args[0] : "Gestion";
            Assembly assembly = Assembly.Load("MiteNia." + name + ".Service");
            // First throws when the assembly has no interface marked ServiceContract or no
            // concrete class implementing it, so the host stops before reading any input.
            Type contract = assembly.GetTypes().First(t => t.IsInterface && t.GetCustomAttribute<ServiceContractAttribute>() != null);
            Type serviceType = assembly.GetTypes().First(t => t.IsClass && !t.IsAbstract && contract.IsAssignableFrom(t));
            // The service class needs a public parameterless constructor.
            object service = Activator.CreateInstance(serviceType);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (string.IsNullOrWhiteSpace(line))
                    continue;
                try
                {
                    Console.WriteLine(JsonConvert.SerializeObject(await CallAsync(contract, service, line.Trim())));
                }
                catch (Exception ex)
                {
                    // Reflection wraps the operation's own exception in TargetInvocationException.
                    // Unwrapping it reports that exception as one line {"error": "Type: message"},
                    // and the loop goes on to the next request.
                    ex = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                    Console.WriteLine(JsonConvert.SerializeObject(new { error = ex.GetType().Name + ": " + ex.Message }));
                }
            }
            return 0;
        }

        private static async Task<object> CallAsync(Type contract, object service, string line)
        {
            int space = line.IndexOf(' ');
            string operation = space < 0 ? line : line.Substring(0, space);
            // Everything after the first space must be a JSON array, e.g. "Op [1, true]" gives two
            // arguments and a bare "Op" gives none.
            JArray arguments = space < 0 ? new JArray() : JArray.Parse(line.Substring(space + 1));

            // An overload fits when it has no more required parameters than there are arguments
            // and at least as many parameters in all. The one with the fewest parameters wins,
            // e.g. one argument picks Op(int) over Op(int, bool b = false).
            MethodInfo method = contract.GetMethods()
                .Where(m => m.Name == operation && m.GetParameters().Count(p => !p.IsOptional) <= arguments.Count && m.GetParameters().Length >= arguments.Count)
                .OrderBy(m => m.GetParameters().Length)
                .FirstOrDefault();
            if (method == null)
                throw new MissingMethodException("Unknown operation or wrong argument count: " + operation);

            ParameterInfo[] parameters = method.GetParameters();
            object[] values = parameters
                .Select((p, i) => i < arguments.Count ? arguments[i].ToObject(p.ParameterType) : p.DefaultValue)
                .ToArray();

            object result = method.Invoke(service, values);
            if (result is Task task)
            {
                await task;
                PropertyInfo taskResult = task.GetType().GetProperty("Result");
                // A Task<T> yields its Result; a plain Task yields null, which is printed as null.
                return method.ReturnType.IsGenericType ? taskResult.GetValue(task) : null;
            }
            return result;
        }
    }
}
