// Stand-in para o Unity: física simples. Colisores são caixas alinhadas aos eixos em volta do transform,
// o chão é o plano y = 0; Raycast, OverlapBox, gatilhos, Rigidbody e CharacterController.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Vector3 Centro => transform.position;
        internal virtual Vector3 MeiaCaixa => transform.lossyScale / 2;

        // Rigidbody ou CharacterController a que o colisor pertence
        internal Component Corpo => this is CharacterController ? this : (Component)GetComponentInParent<Rigidbody>();

        internal bool Ativo => enabled && !destruido && gameObject.activeInHierarchy && !gameObject.asset;

        internal bool Sobrepoe(Vector3 c, Vector3 m)
        {
            Vector3 d = Centro - c, s = MeiaCaixa + m;
            return Mathf.Abs(d.x) <= Mathf.Abs(s.x) && Mathf.Abs(d.y) <= Mathf.Abs(s.y) && Mathf.Abs(d.z) <= Mathf.Abs(s.z);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 Centro => transform.TransformPoint(center);
        internal override Vector3 MeiaCaixa => Vector3.Scale(transform.lossyScale, size) / 2;
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float height = 2f, radius = 0.5f;
        public bool isGrounded { get; private set; }

        internal override Vector3 Centro => transform.position + center;
        internal override Vector3 MeiaCaixa => new Vector3(radius, height / 2, radius);

        public void Move(Vector3 motion)
        {
            // Only the ground plane stops the move here. Unlike Unity's CharacterController.Move,
            // other colliders are never checked.
            if (!enabled) return;
            Vector3 p = transform.position + motion;
            float base_ = p.y + center.y - height / 2;
            isGrounded = base_ <= 0.001f;
            if (base_ < 0) p.y -= base_;
            transform.position = p;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        internal static IEnumerable<Collider> Colisores() =>
            Motor.objetos.Where(g => g.activeInHierarchy).SelectMany(g => g.componentes.OfType<Collider>()).Where(c => c.Ativo);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float melhor = maxDistance;
            foreach (Collider c in Colisores().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                float? d = Distancia(ray, c.Centro, c.MeiaCaixa);
                if (d.HasValue && d.Value <= melhor)
                {
                    melhor = d.Value;
                    hitInfo = new RaycastHit { collider = c, distance = d.Value };
                }
            }
            return hitInfo.collider != null;
        }

        // Entrada do raio na caixa; um raio que nasce dentro dela não a acerta
        static float? Distancia(Ray r, Vector3 c, Vector3 m)
        {
            float entrada = float.NegativeInfinity, saida = float.PositiveInfinity;
            float[] o = { r.origin.x - c.x, r.origin.y - c.y, r.origin.z - c.z }, d = { r.direction.x, r.direction.y, r.direction.z }, h = { Mathf.Abs(m.x), Mathf.Abs(m.y), Mathf.Abs(m.z) };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f) { if (Mathf.Abs(o[i]) > h[i]) return null; continue; }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                entrada = System.Math.Max(entrada, System.Math.Min(t1, t2));
                saida = System.Math.Min(saida, System.Math.Max(t1, t2));
            }
            return entrada <= saida && entrada >= 0 ? entrada : (float?)null;
        }

        /// <summary>
        /// The orientation argument is ignored, so the box is always axis-aligned; Unity rotates
        /// the query box by it.
        /// </summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask) =>
            Colisores().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Sobrepoe(center, halfExtents)).ToArray();
    }

    internal static class Fisica
    {
        internal static readonly HashSet<(Collider, Collider)> pares = new HashSet<(Collider, Collider)>();

        internal static void Passo(float dt)
        {
            // Bodies move by velocity and stop only at the ground. Unlike Unity, they never
            // collide with each other or with static colliders, and angularVelocity is never
            // applied.
            foreach (Rigidbody rb in Motor.objetos.Where(g => g.activeInHierarchy).SelectMany(g => g.componentes.OfType<Rigidbody>()).ToList())
            {
                if (rb.useGravity) rb.velocity += new Vector3(0, -9.81f, 0) * dt;
                rb.transform.position += rb.velocity * dt;
                // Chão em y = 0
                var proprios = rb.gameObject.componentes.OfType<Collider>().Concat(Filhos(rb.transform)).Where(c => !c.isTrigger && c.Corpo == rb).ToList();
                float base_ = proprios.Count == 0 ? rb.transform.position.y : proprios.Min(c => c.Centro.y - Mathf.Abs(c.MeiaCaixa.y));
                if (base_ < 0)
                {
                    rb.transform.position += new Vector3(0, -base_, 0);
                    if (rb.velocity.y < 0) rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
                }
            }

            // Gatilhos: Enter ao começar a sobrepor, Exit ao deixar
            List<Collider> todos = Physics.Colisores().ToList();
            var agora = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < todos.Count; i++)
                for (int j = i + 1; j < todos.Count; j++)
                {
                    Collider a = todos[i], b = todos[j];
                    Component ca = a.Corpo, cb = b.Corpo;
                    // Um par que já se tocava segue tocando mesmo se os dois passam ao mesmo corpo
                    bool elegivel = (a.isTrigger || b.isTrigger) && (ca != null || cb != null) && ca != cb;
                    if ((elegivel || pares.Contains((a, b))) && a.Sobrepoe(b.Centro, b.MeiaCaixa)) agora.Add((a, b));
                }
            foreach (var (a, b) in agora.Where(p => !pares.Contains(p)).ToList()) { Avisar(a, "OnTriggerEnter", b); Avisar(b, "OnTriggerEnter", a); }
            foreach (var (a, b) in pares.Where(p => !agora.Contains(p)).ToList()) { Avisar(a, "OnTriggerExit", b); Avisar(b, "OnTriggerExit", a); }
            pares.Clear();
            pares.UnionWith(agora);
        }

        static IEnumerable<Collider> Filhos(Transform t) =>
            t.Cast<Transform>().SelectMany(f => f.gameObject.componentes.OfType<Collider>().Concat(Filhos(f)));

        static void Avisar(Collider c, string mensagem, Collider outro)
        {
            if (!c.Ativo) return;
            // Only scripts on the collider's own object are notified, whereas Unity also sends
            // trigger messages to the attached Rigidbody's object.
            foreach (MonoBehaviour b in c.gameObject.componentes.OfType<MonoBehaviour>().ToList())
                if (b.enabled) Motor.Chamar(b, mensagem, outro);
        }
    }
}
