// Stand-in para o Unity: JsonUtility lê e escreve os campos públicos por System.Text.Json,
// criando os objetos sem chamar seus construtores, como o Unity faz.
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)Ler(JsonNode.Parse(json), typeof(T));

        public static string ToJson(object obj) => Escrever(obj).ToJsonString();

        static object Ler(JsonNode no, Type tipo)
        {
            if (no == null) return tipo.IsValueType ? Activator.CreateInstance(tipo) : null;
            if (tipo == typeof(string) || tipo.IsPrimitive) return JsonSerializer.Deserialize(no, tipo);
            if (tipo.IsGenericType && typeof(IList).IsAssignableFrom(tipo))
            {
                IList lista = (IList)Activator.CreateInstance(tipo);
                foreach (JsonNode item in no.AsArray()) lista.Add(Ler(item, tipo.GetGenericArguments()[0]));
                return lista;
            }
            object obj = RuntimeHelpers.GetUninitializedObject(tipo);
            // Only public fields are read here; Unity's JsonUtility also fills private fields
            // marked [SerializeField].
            foreach (FieldInfo f in tipo.GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (no.AsObject().TryGetPropertyValue(f.Name, out JsonNode valor)) f.SetValue(obj, Ler(valor, f.FieldType));
            return obj;
        }

        static JsonNode Escrever(object valor)
        {
            if (valor == null) return null;
            Type tipo = valor.GetType();
            if (valor is string || tipo.IsPrimitive) return JsonSerializer.SerializeToNode(valor, tipo);
            if (valor is IList lista)
            {
                var arr = new JsonArray();
                foreach (object item in lista) arr.Add(Escrever(item));
                return arr;
            }
            var objeto = new JsonObject();
            foreach (FieldInfo f in tipo.GetFields(BindingFlags.Instance | BindingFlags.Public)) objeto[f.Name] = Escrever(f.GetValue(valor));
            return objeto;
        }
    }
}
