using UnityEngine;

/// <summary>
/// Базовый объект, его просто кидают уровни и контроллеры для помещения всех плавающих объектов в единый список
/// </summary>
public class Obstacle : MonoBehaviour {
    public bool isPositive;
    
    public bool active = true;
    
    public float radius = 3;

    public Vector3 GetPosition {
        get {
            return transform.position;
        }
    }
    
    public float GetRadius {
        get {
            return radius;
        }
    }
    
    public virtual void OnDrawGizmos () {
        if (active) {
            if (isPositive == true) {
                Gizmos.color = Color.green;
            }
            else {
                Gizmos.color = Color.red;
            }
        } else {
            Gizmos.color = Color.gray;
        }
        
        Gizmos.DrawWireSphere(GetPosition, GetRadius);

        Gizmos.color = Color.white;
    }
}

/// <summary>
/// Физическое препятствие, нужно для более правильных коллизий с машинкой (например определённый момент передачи импульса) и отображения трейса 
/// </summary>
public class ObstacleRigid : Obstacle {
    [HideInInspector]
    public Rigidbody _rigidbody;
    
    [HideInInspector]
    public Collider _collider;
    
    private AudioSource _hitAudioSource;

    public Vector3 forestallPosition {
        get {
            // прогноз смещения объекта за .15 сек
            return (_rigidbody.velocity * .15f);
        }
    }


    public void Awake() {
        _rigidbody = GetComponent<Rigidbody>();
        _collider = GetComponent<Collider>();
        
        if (transform.Find("HitSound") != null) {
            _hitAudioSource = transform.Find("HitSound").GetComponent<AudioSource>();
        }
    }
    
    /// <summary>
    /// Рисует прогноз движения объекта, синее - где объект будет находится в течении .15 сек без вмешательств, так будут понятны траектории и ускорения
    /// препятствий
    /// </summary>
    public override void OnDrawGizmos() {
        base.OnDrawGizmos();
        
        if (_rigidbody != null) {
            Gizmos.color = Color.blue;
            Gizmos.DrawLine(transform.position, transform.position + forestallPosition);
            Gizmos.DrawSphere(transform.position + forestallPosition, .25f);
        }
    }

    /// <summary>
    /// В случае сильного столкновения проигрывает звук если он указан в объекте
    /// </summary>
    public virtual void OnCollisionEnter(Collision collision) {
        if (_hitAudioSource != null) {
            if (collision.impulse.magnitude > 25f && !_hitAudioSource.isPlaying) {
                _hitAudioSource.Play();
            }
        }
    }

    /// <summary>
    /// При входе в триггер толкает другое физическое тело (кроме бустеров)
    /// </summary>
    public virtual void OnTriggerEnter(Collider collider) {
        if (collider.CompareTag("BoosterAction")) return;
        
        Rigidbody otherRigidBody = collider.GetComponent<Rigidbody>();
        if (otherRigidBody != null) {
            otherRigidBody.AddForce(Vector3.up * _rigidbody.velocity.magnitude * Random.Range(.1f, .2f) + _rigidbody.velocity * Random.Range(.3f, .6f), ForceMode.Impulse);
            otherRigidBody.AddRelativeTorque(Vector3.up * _rigidbody.velocity.magnitude * Random.Range(.3f, .5f), ForceMode.Impulse);
        }
    }
}
