// Stand-in para o Unity: objetos, componentes, hierarquia e Instantiate/Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destruido;
        string nome = "";

        public virtual string name { get => nome; set => nome = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNulo = a is null || a.destruido, bNulo = b is null || b.destruido;
            if (aNulo || bNulo) return aNulo && bNulo;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object outro ? this == outro : o is null && destruido;
        public override int GetHashCode() => base.GetHashCode();

        // Destruição acontece no fim do quadro, como no Unity
        public static void Destroy(Object o)
        {
            if (!(o is null) && !Motor.paraDestruir.Contains(o)) Motor.paraDestruir.Add(o);
        }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            go.transform.root.gameObject.persistente = true;
        }

        /// <summary>
        /// FindObjectsOfType takes only the first matching component of each active GameObject.
        /// Unity returns every matching component, so two components of the same type on one object
        /// yield just one here.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Motor.objetos.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();

        /// <summary>
        /// The original is cast to GameObject, so passing a component throws InvalidCastException
        /// here. Unity instead clones the component's GameObject and returns the matching component
        /// of the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Clonar((GameObject)(Object)original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)(Object)Clonar((GameObject)(Object)original, parent);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject c = Clonar((GameObject)(Object)original, null, false);
            c.transform.position = position;
            c.transform.rotation = rotation;
            Motor.Acordar(c);
            return (T)(Object)c;
        }

        // Copia a hierarquia e aponta as referências internas para as partes da cópia
        static GameObject Clonar(GameObject original, Transform pai, bool acordar = true)
        {
            var mapa = new Dictionary<Object, Object>();
            var pares = new List<(Component, Component)>();
            GameObject copia = CopiarObjeto(original, pai, mapa, pares);
            // Every instance field of each component is copied, including private and unserialized
            // ones, whereas Unity copies only serialized fields. Object references and arrays or
            // generic lists of them are pointed at the copy, but any other reference field stays
            // shared with the original instead of being deep-copied as Unity does.
            foreach (var (de, para) in pares)
                for (Type t = para.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(para, Remapear(f.GetValue(de), mapa));
            foreach (var (_, para) in pares) para.AoClonar();
            if (acordar) Motor.Acordar(copia);
            return copia;
        }

        static object Remapear(object valor, Dictionary<Object, Object> mapa)
        {
            if (valor is Object o) return mapa.TryGetValue(o, out Object m) ? m : o;
            if (valor is Array arr && arr.GetType().GetElementType().IsSubclassOf(typeof(Object)))
            {
                Array novo = (Array)arr.Clone();
                for (int i = 0; i < novo.Length; i++) novo.SetValue(Remapear(arr.GetValue(i), mapa), i);
                return novo;
            }
            if (valor is IList lista && valor.GetType().IsGenericType)
            {
                IList nova = (IList)Activator.CreateInstance(valor.GetType());
                foreach (object item in lista) nova.Add(Remapear(item, mapa));
                return nova;
            }
            return valor;
        }

        static GameObject CopiarObjeto(GameObject o, Transform pai, Dictionary<Object, Object> mapa, List<(Component, Component)> pares)
        {
            // The copy keeps the source's name unchanged, whereas Unity appends "(Clone)" to the
            // name of the instantiated root.
            var c = new GameObject(o.name, o.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            c.tag = o.tag;
            c.layer = o.layer;
            c.ativo = o.ativo;
            c.transform.SetParent(pai, false);
            c.transform.localPosition = o.transform.localPosition;
            c.transform.localRotation = o.transform.localRotation;
            c.transform.localScale = o.transform.localScale;
            mapa[o] = c;
            mapa[o.transform] = c.transform;
            foreach (Component comp in o.componentes.Skip(1))
            {
                var k = (Component)comp.MemberwiseClone();
                k.gameObject = c;
                c.componentes.Add(k);
                mapa[comp] = k;
                pares.Add((comp, k));
            }
            foreach (Transform filho in o.transform) CopiarObjeto(filho.gameObject, c.transform, mapa, pares);
            return c;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> componentes = new List<Component>();
        internal bool ativo = true, asset, persistente;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            componentes.Add(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            componentes[0].gameObject = this;
            Motor.objetos.Add(this);
            foreach (Type t in components.Where(t => t != typeof(RectTransform))) AddComponent(t);
        }

        /// <summary>
        /// The name is compared whole, so a path such as "Parent/Child", which Unity resolves
        /// through the hierarchy, matches nothing here.
        /// </summary>
        public static GameObject Find(string name) => Motor.objetos.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public Transform transform => (Transform)componentes[0];
        public bool activeSelf => ativo;
        public bool activeInHierarchy => ativo && !destruido && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            ativo = value;
            if (value) Motor.Acordar(this);
        }

        public T GetComponent<T>() => componentes.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type tipo)
        {
            var c = (Component)Activator.CreateInstance(tipo);
            c.gameObject = this;
            componentes.Add(c);
            Motor.Acordar(this);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        internal virtual void AoClonar() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool acordado, iniciado;

        public Coroutine StartCoroutine(IEnumerator rotina)
        {
            if (rotina.MoveNext()) Motor.rotinas.Add((this, rotina));
            return new Coroutine();
        }

        internal override void AoClonar() => acordado = iniciado = false;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Coroutine { }
    public class WaitForEndOfFrame { }

    public class Transform : Component, IEnumerable
    {
        Transform pai;
        readonly List<Transform> filhos = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => pai; set => SetParent(value); }
        public Transform root => pai == null ? this : pai.root;
        public int childCount => filhos.Count;
        public Transform GetChild(int index) => filhos[index];
        public IEnumerator GetEnumerator() => filhos.ToList().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, escala = lossyScale;
            Quaternion rot = rotation;
            pai?.filhos.Remove(this);
            pai = p;
            p?.filhos.Add(this);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            Vector3 e = p == null ? Vector3.one : p.lossyScale;
            localScale = new Vector3(escala.x / e.x, escala.y / e.y, escala.z / e.z);
        }

        public Vector3 lossyScale => pai == null ? localScale : Vector3.Scale(pai.lossyScale, localScale);

        public Vector3 position
        {
            get => pai == null ? localPosition : pai.TransformPoint(localPosition);
            set
            {
                if (pai == null) { localPosition = value; return; }
                Vector3 l = Quaternion.Inverse(pai.rotation) * (value - pai.position), e = pai.lossyScale;
                localPosition = new Vector3(l.x / e.x, l.y / e.y, l.z / e.z);
            }
        }

        public Quaternion rotation
        {
            get => pai == null ? localRotation : pai.rotation * localRotation;
            set => localRotation = pai == null ? value : Quaternion.Inverse(pai.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        internal void Desligar() { pai?.filhos.Remove(this); pai = null; }
    }

    public class RectTransform : Transform { }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
