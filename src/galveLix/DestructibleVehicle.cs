/*
 * Breaks a vehicle built from small body cubes into pooled rigidbody debris and rebuilds it
 * afterwards. Awake wraps each child of Body_vis, Avatar and the parent's Suspension in a
 * ParticleData, places body pieces in a grid of 0.5-unit cells and grows the object pool; Start
 * links face-adjacent grid neighbours and sorts body pieces by enabled neighbour count. hit knocks
 * off a number of body pieces near an impact point, and explode throws off every piece and starts
 * restoreFactory. restoreFactory waits, then calls restore to reclaim debris, and Update eases
 * each returned piece back into its original local pose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;
using Console = branoren.MyConsole;
using Vector3 = UnityEngine.Vector3;

namespace galveLix
{
	public class DestructibleVehicle : MonoBehaviour
	{
		/// <summary>
		/// Grid size in cells; at 0.5 units per cell the grid spans 4 x 3 x 5 local units from the
		/// body's origin.
		/// </summary>
		public const int XDimension = 8;
		public const int YDimension = 6;
		public const int ZDimension = 10;
		
		/// <summary>
		/// Static, so it is shared by all instances: successive explosions get restore delays of
		/// 1.75, 2.5 and 1.0 seconds, then the cycle repeats.
		/// </summary>
		private static float _delayShift = 0f;
		
		/// <summary>
		/// Raised by restoreFactory after its first wait, just before the debris is reclaimed.
		/// </summary>
		public Action onExplodeCompleteEvent;
		/// <summary>
		/// Raised about one second after the rebuild begins, once the shadow has been switched back
		/// on.
		/// </summary>
		public Action onFactoryRestoreEvent;
		
		[Tooltip("Draw matrix gizmos for debug.")]
		public bool drawGizmos;
		
		[Tooltip("Type of wheels will be created after crash. If empty, then wheels will be created by their names respectively.")]
		public string wheelType = "Wheel";
		
		/// <summary>
		/// Debris returned by the particle manager on the latest restore; each entry's
		/// ParticleRigidController holds the body transform it stands in for.
		/// </summary>
		private GameObject[] _extractParticles = new GameObject[0];
		/// <summary>
		/// Body pieces only; hit re-sorts this list by ascending enabled neighbour count, and its
		/// fallback pass depends on that order.
		/// </summary>
		private List<ParticleData> _particleDataList = new List<ParticleData>();
		
		/// <summary>
		/// Avatar and suspension pieces are never knocked off by hit, only by explode, and they
		/// keep their transform while detached.
		/// </summary>
		protected ParticleData[] _avatarDataParticles;
		protected ParticleData[] _suspensionDataParticles;
		
		/// <summary>
		/// Indexed [y, x, z], not [x, y, z]; written only in Awake and read for neighbour lookup
		/// and gizmos.
		/// </summary>
		private ParticleData[,,] _matrix = new ParticleData[YDimension, XDimension, ZDimension];
		
		private AudioSource _hitAudioSource;
		
		private Transform _bodyTransform;
		private Transform _shadowTransform;
		
		protected float _explodeCounter;
		protected float _waveBlinkCounter;
		
		protected bool _visible;

		/// <summary>
		/// Counts enabled body pieces only, so the avatar and wheels never affect health.
		/// </summary>
		public int health
		{
			get
			{
				var result = 0;
				for (int i = 0; i < _particleDataList.Count; i++) {
					var particleData = _particleDataList[i];
					if (particleData.isEnabled) {
						result++;
					}
				}
				return result;
			}
		}
		
		public int maxHealth
		{
			get { return _particleDataList.Count; }
		}

		#region Explode
		/// <summary>
		/// Detaches every remaining body piece plus all avatar and suspension pieces, each as a
		/// pooled rigidbody launched along a shared vector, then schedules the rebuild.
		/// </summary>
		public virtual void explode(Vector3 direction)
		{
			// Example: direction (1, 0, 0) gives (5.5, 2.5, 0); a zero direction normalizes to
			// zero and leaves a straight upward (0, 2.5, 0).
			direction = direction.normalized * 5.5f + Vector3.up * 2.5f;
			
			for (int i = 0; i < _particleDataList.Count; i++) {
				var particleData = _particleDataList[i];
				if (particleData.isEnabled) {
					var poolInstance = branoren.ObjectPool.getInstance(particleData.name);
					ParticleRigidController particleController = poolInstance.GetComponent<ParticleRigidController>();
					// Passing the body transform to the debris is how restore later finds the
					// piece that belongs back on the body.
					particleController.particleTransform = particleData.transform;
					VehicleParticleManager.instance.addParticle(poolInstance, particleData.position, particleData.rotation, Vector3.one);
					var rigidbody = poolInstance.GetComponent<Rigidbody>();
					rigidbody.AddForce(direction * Random.Range(0.75f, 1.25f), ForceMode.Impulse);
					rigidbody.AddRelativeTorque(direction * Random.Range(2.5f, 5f), ForceMode.Impulse);
					// The isEnabled setter deactivates the piece through its stored transform, so
					// it must run before the transform is cleared.
					particleData.isEnabled = false;
					particleData.transform = null;
				}
			}
			
			for (int i = 0; i < _avatarDataParticles.Length; i++) {
				var particleData = _avatarDataParticles[i];
				
				var poolInstance = branoren.ObjectPool.getInstance(particleData.name);
				// Added as spares rather than particles, so restoreFactory reclaims them through
				// extractSpare using the stored rigidObject.
				VehicleParticleManager.instance.addSpare(poolInstance, particleData.position, particleData.rotation, Vector3.one);
				var rigidbody = poolInstance.GetComponent<Rigidbody>();
				rigidbody.AddForce(direction * Random.Range(0.75f, 1.25f), ForceMode.Impulse);
				rigidbody.AddRelativeTorque(direction * Random.Range(2.5f, 5f), ForceMode.Impulse);
				
				particleData.isEnabled = false;
				particleData.rigidObject = poolInstance;
			}
			
			for (int i = 0; i < _suspensionDataParticles.Length; i++) {
				var particleData = _suspensionDataParticles[i];
				
				GameObject poolInstance;
				// A non-empty wheelType makes every wheel share one pool key; otherwise each
				// suspension piece is pooled under its own name.
				if (wheelType != string.Empty) {
					poolInstance = branoren.ObjectPool.getInstance(wheelType);
				} else {
					poolInstance = branoren.ObjectPool.getInstance(particleData.name);
				}
				// Unlike the other pieces, wheels keep their own scale, so mirrored or resized
				// wheels stay that way as debris.
				VehicleParticleManager.instance.addSpare(poolInstance, particleData.position, particleData.rotation, particleData.localScale);
				var rigidbody = poolInstance.GetComponent<Rigidbody>();
				rigidbody.AddForce(direction * Random.Range(0.75f, 1.25f), ForceMode.Impulse);
				rigidbody.AddRelativeTorque(direction * Random.Range(2.5f, 5f), ForceMode.Impulse);
				
				particleData.isEnabled = false;
				particleData.rigidObject = poolInstance;
			}
			
			transform.localRotation = Quaternion.identity;
			
			_shadowTransform.gameObject.SetActive(false);
			
			StartCoroutine(restoreFactory());
		}
		
		/// <summary>
		/// Each offset is exactly one grid cell, so originalPosition plus an offset falls in the
		/// centre of a face-adjacent cell.
		/// </summary>
		private static readonly Vector3[] Offsets = new Vector3[]
		{
			Vector3.back * 0.5f,
			Vector3.down * 0.5f,
			Vector3.forward * 0.5f,
			Vector3.left * 0.5f,
			Vector3.right * 0.5f,
			Vector3.up * 0.5f
		};
		
		#region Hit
		/// <summary>
		/// Knocks off up to count body pieces: first those within a radius of the impact point,
		/// then, if some are still owed, the least-connected pieces anywhere.
		/// </summary>
		public void hit(Vector3 position, Vector3 direction, int count)
		{
			count = Mathf.Clamp(count, 0, this._particleDataList.Count);
			
			// Fraction of all body pieces requested, used to widen the radius for heavier hits.
			float hitRate = (float)count / this._particleDataList.Count;
			
			float nearest = float.MaxValue;
			float farthest = float.MinValue;
			
			for (int i = 0; i < _particleDataList.Count; i++) {
				var particleData = _particleDataList[i];
				if (particleData.isEnabled) {
					// Distances are refreshed only for enabled pieces, and the passes below skip
					// disabled ones, so stale values are never read.
					particleData.distance = Vector3.Distance(particleData.position, position);
					if (nearest > particleData.distance) {
						nearest = particleData.distance;
					}
					if (farthest < particleData.distance) {
						farthest = particleData.distance;
					}
				}
			}
			
			// Example: nearest 0.5, farthest 3.5 and 10 of 40 pieces give rate 0.25, factor 0.5875
			// and radius 4 x 0.5875 = 2.35.
			float hitRadius = (nearest + farthest) * (0.45f + 0.55f * hitRate);
			
			// The direction is not normalized, so its length sets the launch strength; the small
			// upward bias lifts debris off the ground.
			direction += Vector3.up * 0.25f;
			
			for (int i = 0; i < _particleDataList.Count && count > 0; i++) {
				var particleData = _particleDataList[i];
				if (!particleData.isEnabled)
					continue;
				
				if (particleData.distance < hitRadius) {
					var poolInstance = branoren.ObjectPool.getInstance(particleData.name);
					ParticleRigidController particleController = poolInstance.GetComponent<ParticleRigidController>();
					particleController.particleTransform = particleData.transform;
					VehicleParticleManager.instance.addParticle(poolInstance, particleData.position, particleData.rotation, Vector3.one);
					var rigidbody = poolInstance.GetComponent<Rigidbody>();
					rigidbody.AddForce(direction * Random.Range(0.75f, 1.25f), ForceMode.Impulse);
					rigidbody.AddRelativeTorque(direction * Random.Range(2.5f, 5f), ForceMode.Impulse);
					particleData.isEnabled = false;
					particleData.transform = null;
					count--;
					if (count == 0)
						break;
				}
			}
			
			// The list is sorted by ascending enabled neighbour count, so this pass takes pieces
			// with the fewest attached neighbours first.
			if (count > 0) {
				for (int i = 0; i < _particleDataList.Count; i++) {
					var particleData = _particleDataList[i];
					if (particleData.isEnabled) {
						var poolInstance = branoren.ObjectPool.getInstance(particleData.name);
						ParticleRigidController particleController = poolInstance.GetComponent<ParticleRigidController>();
						particleController.particleTransform = particleData.transform;
						VehicleParticleManager.instance.addParticle(poolInstance, particleData.position, particleData.rotation, Vector3.one);
						var rigidbody = poolInstance.GetComponent<Rigidbody>();
						rigidbody.AddForce(direction * Random.Range(0.75f, 1.25f), ForceMode.Impulse);
						rigidbody.AddRelativeTorque(direction * Random.Range(2.5f, 5f), ForceMode.Impulse);
						particleData.isEnabled = false;
						particleData.transform = null;
						count--;
						if (count == 0)
							break;
					}
				}
			}
			
			// Neighbour counts include only enabled pieces, so removing pieces changes the order,
			// and the list is sorted again.
			sortParticles();
		}
		#endregion
		#region Restore
		/// <summary>
		/// Reattaches up to count missing body pieces, using debris pulled back from the particle
		/// manager.
		/// </summary>
		public void restore(int count)
		{
			count = Mathf.Clamp(count, 0, this._particleDataList.Count);
			
			// Example: 40 pieces, health 35 and count 10 give restoreCount 5, never more than the
			// pieces that are missing.
			int restoreCount = Mathf.Clamp(count, 0, maxHealth - health);
			
			Console.trace("restore(): " + transform.parent.name + " : " + health + "/" + maxHealth + ", restoreCount = " + restoreCount);
			
			if (restoreCount > 0) {
				int counter = 0;
				_extractParticles = VehicleParticleManager.instance.extractParticles(restoreCount);
				Console.trace("_extractParticles.Length: " + _extractParticles.Length);
				
				// Walks from the end of the list, so pieces with the most neighbours at the last
				// sort are refilled first.
				for (int i = this._particleDataList.Count - 1; i >= 0; i--) {
					var particleData = this._particleDataList[i];
					if (!particleData.isEnabled) {
						ParticleRigidController particleController = _extractParticles[counter++].GetComponent<ParticleRigidController>();
						var particleTransform = particleController.particleTransform;
						// The transform setter reactivates the piece and snaps it to its original
						// local position; the next two lines override that with the debris pose so
						// Update can animate it back.
						particleTransform.SetParent(_bodyTransform, false);
						particleData.transform = particleTransform;
						particleTransform.position = particleController.transform.position;
						particleTransform.rotation = particleController.transform.rotation;
						particleData.isAnimated = true;
						particleData.isEnabled = true;
						particleData.animationTime = 0f;
						particleData.animationTimeIncrement = 0.25f + Random.value * 0.25f;
						particleController.gameObject.SetActive(false);
						// Stops once every extracted debris object has been used, even if disabled
						// pieces remain.
						if (counter == _extractParticles.Length) {
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the vehicle after explode: waits, reclaims body debris, puts the avatar and
		/// wheels back, then restores the shadow and raises the completion event.
		/// </summary>
		private IEnumerator restoreFactory()
		{
			_delayShift += 0.75f;
			if (_delayShift > 1.5f) {
				_delayShift = 0f;
			}
			yield return new WaitForSeconds(1f + _delayShift);
			
			if (onExplodeCompleteEvent != null) {
				onExplodeCompleteEvent();
			}
			
			restore(this._particleDataList.Count);
			
			for (int i = 0; i < _avatarDataParticles.Length; i++) {
				var particleData = _avatarDataParticles[i];
				// explode disabled these pieces, which deactivated their objects; only pieces
				// still inactive are brought back.
				if (!particleData.transform.gameObject.activeSelf) {
					VehicleParticleManager.instance.extractSpare(particleData.rigidObject);
					var rigidObject = particleData.rigidObject;
					var particleTransform = particleData.transform;
					particleTransform.position = rigidObject.transform.position;
					particleTransform.rotation = rigidObject.transform.rotation;
					particleData.isAnimated = true;
					particleData.isEnabled = true;
					particleData.animationTime = 0f;
					// Avatar pieces get 0.35 to 0.6 and wheels 0.45 to 0.7 per second, compared
					// with 0.25 to 0.5 for body pieces, so the parts settle at different speeds.
					particleData.animationTimeIncrement = 0.35f + Random.value * 0.25f;
					particleData.transform.gameObject.SetActive(true);
					rigidObject.gameObject.SetActive(false);
				}
			}
			
			for (int i = 0; i < _suspensionDataParticles.Length; i++) {
				var particleData = _suspensionDataParticles[i];
				if (!particleData.transform.gameObject.activeSelf) {
					VehicleParticleManager.instance.extractSpare(particleData.rigidObject);
					var rigidObject = particleData.rigidObject;
					var particleTransform = particleData.transform;
					particleTransform.position = rigidObject.transform.position;
					particleTransform.rotation = rigidObject.transform.rotation;
					particleData.isAnimated = true;
					particleData.isEnabled = true;
					particleData.animationTime = 0f;
					particleData.animationTimeIncrement = 0.45f + Random.value * 0.25f;
					particleData.transform.gameObject.SetActive(true);
					rigidObject.gameObject.SetActive(false);
				}
			}
			
			yield return new WaitForSeconds(0.5f);
			
			_shadowTransform.gameObject.SetActive(true);
			
			yield return new WaitForSeconds(0.5f);
			
			if (onFactoryRestoreEvent != null) {
				onFactoryRestoreEvent();
			}
		}
		#endregion
		#endregion
		#region Matrix
		private ParticleData getItemByIndex(int x, int y, int z)
		{
			return this._matrix[y, x, z];
		}

		/// <summary>
		/// Maps a local position to a cell: (1.25, 0.75, 2.25) minus 0.25 is (1, 0.5, 2), doubled
		/// is (2, 1, 4), so it reads _matrix[1, 2, 4]. The cast truncates toward zero.
		/// </summary>
		private ParticleData getItemByPosition(Vector3 position)
		{
			position -= Vector3.one * 0.25f;
			position *= 2;
			
			int xx = (int)position.x;
			int yy = (int)position.y;
			int zz = (int)position.z;
			// Returns null for positions outside the grid, which leaves edge pieces with fewer
			// neighbours.
			if (xx < 0 || xx >= XDimension || yy < 0 || yy >= YDimension || zz < 0 || zz >= ZDimension) {
				return null;
			}
			return this._matrix[yy, xx, zz];
		}

		/// <summary>
		/// Uses the same mapping as getItemByPosition but with no range check, so a body child
		/// outside the grid throws IndexOutOfRangeException in Awake.
		/// </summary>
		private void setItemByPosition(Vector3 position, ParticleData item)
		{
			position -= Vector3.one * 0.25f;
			position *= 2;
			this._matrix[(int)position.y, (int)position.x, (int)position.z] = item;
		}

		/// <summary>
		/// Records every grid neighbour that shares a face with this piece; a piece can have at
		/// most six.
		/// </summary>
		private void calculateCoherence(ParticleData itemData)
		{
			foreach (var offset in Offsets) {
				var nearPosition = itemData.originalPosition + offset;
				ParticleData nearItem = getItemByPosition(nearPosition);
				if (nearItem != null) {
					itemData.addNeighbor(nearItem);
				}
			}
		}
		
		public float speed { get; set; }

		/// <summary>
		/// Example: 40 body pieces, one avatar and four wheels of scale 1 give 18 + 1.85 + 4 =
		/// 23.85; body pieces count whether or not they are enabled.
		/// </summary>
		public float weight
		{
			get
			{
				var result = 0f;
				result += _particleDataList.Count * 0.45f;
				result += _avatarDataParticles.Length * 1.85f;
				
				for (int i = 0; i < _suspensionDataParticles.Length; i++) {
					var particleTransform = _suspensionDataParticles[i].transform;
					var localScale = particleTransform.localScale;
					var avgScale = (Mathf.Abs(localScale.x) + Mathf.Abs(localScale.y) + Mathf.Abs(localScale.z)) / 3;
					result += avgScale * 1.0f;
				}
				return result;
			}
		}
		#endregion
		#region Pooling
		/// <summary>
		/// Grows the object pool by one instance per piece for each vehicle created, so a single
		/// explode can draw every piece at once; prefabs load from Resources under Vehicles or
		/// Suspensions.
		/// </summary>
		private void poolParts()
		{
			for (int i = 0; i < this._avatarDataParticles.Length; i++) {
				var name = this._avatarDataParticles[i].name;
				if (!branoren.ObjectPool.hasInstance(name)) {
					branoren.ObjectPool.poolInstanceFromResourses("Vehicles/" + name, 1);
				} else {
					branoren.ObjectPool.extendInstance(name, 1);
				}
			}
			if (wheelType != string.Empty) {
				if (!branoren.ObjectPool.hasInstance(wheelType)) {
					branoren.ObjectPool.poolInstanceFromResourses("Suspensions/" + wheelType, this._suspensionDataParticles.Length);
				} else {
					branoren.ObjectPool.extendInstance(wheelType, this._suspensionDataParticles.Length);
				}
			} else {
				for (int i = 0; i < this._suspensionDataParticles.Length; i++) {
					var name = this._suspensionDataParticles[i].name;
					if (!branoren.ObjectPool.hasInstance(name)) {
						branoren.ObjectPool.poolInstanceFromResourses("Suspensions/" + name, 1);
					} else {
						branoren.ObjectPool.extendInstance(name, 1);
					}
				}
			}
			
			for (int i = 0; i < this._particleDataList.Count; i++) {
				var particleData = this._particleDataList[i];
				if (!branoren.ObjectPool.hasInstance(particleData.name)) {
					branoren.ObjectPool.poolInstanceFromResourses("Vehicles/" + particleData.name, 1);
				} else {
					branoren.ObjectPool.extendInstance(particleData.name, 1);
				}
			}
		}
		#endregion
		
		/// <summary>
		/// Sorts in ascending order of enabled neighbours, so loosely attached pieces come first.
		/// </summary>
		private static readonly Comparison<ParticleData> neighborCountComparison = (x, y) =>
		{
			if (x.neighborCount < y.neighborCount) {
				return -1;
			} else if (x.neighborCount > y.neighborCount) {
				return 1;
			}
			return 0;
		};
		
		private void sortParticles()
		{
			this._particleDataList.Sort(neighborCountComparison);
		}

		/// <summary>
		/// Requires children named Avatar and Body_vis, a sibling named Suspension, and a parent
		/// transform; every Body_vis child must lie inside the grid.
		/// </summary>
		public virtual void Awake()
		{
			var avatarTransform = transform.Find("Avatar");
			var suspensionTransform = transform.parent.Find("Suspension");
			
			this._avatarDataParticles = new ParticleData[avatarTransform.childCount];
			this._suspensionDataParticles = new ParticleData[suspensionTransform.childCount];
			
			for (int i = 0; i < avatarTransform.childCount; i++) {
				var particleData = new ParticleData(avatarTransform.GetChild(i));
				this._avatarDataParticles[i] = particleData;
			}
			for (int i = 0; i < suspensionTransform.childCount; i++) {
				var particleData = new ParticleData(suspensionTransform.GetChild(i));
				this._suspensionDataParticles[i] = particleData;
			}
			
			_bodyTransform = transform.Find("Body_vis");
			_shadowTransform = transform.Find("Shadow");

			foreach (Transform it in _bodyTransform) {
				var particleData = new ParticleData(it);
				this._particleDataList.Add(particleData);
				this.setItemByPosition(it.localPosition, particleData);
			}
			
			// Pooling is skipped when no pool exists yet, but explode still asks the pool for
			// instances later.
			if (branoren.ObjectPool.instance != null) {
				this.poolParts();
			}
		}
		
		/// <summary>
		/// Neighbour links are built here, after Awake has filled the whole grid, so every lookup
		/// sees all the body pieces.
		/// </summary>
		public virtual void Start()
		{
			for (int i = 0; i < this._particleDataList.Count; i++) {
				var particleData = this._particleDataList[i];
				this.calculateCoherence(particleData);
			}
			this.sortParticles();
		}
		
		public void OnEnable()
		{
			_explodeCounter = -1f;
			_visible = true;
		}

		public void OnDisable()
		{
			for (int i = 0; i < this._particleDataList.Count; i++) {
				var item = this._particleDataList[i];
			}
			
			// Clears the clip so a disabled vehicle does not keep a reference to the clip.
			if (_hitAudioSource != null) {
				_hitAudioSource.clip = null;
			}
		}

		public void OnDrawGizmos()
		{
			if (this.drawGizmos) {
				// Gizmos can be drawn in the editor before Awake runs, so the body transform is
				// looked up here when it is still missing.
				if (_bodyTransform == null) {
					_bodyTransform = transform.Find("Body_vis");
				}
				var baseSize = new Vector3(XDimension, YDimension, ZDimension) * 0.5f;
				
				var baseColor = Color.grey;
				baseColor.a = 0.5f;
				
				Gizmos.matrix = _bodyTransform.localToWorldMatrix;
				Gizmos.color = baseColor;
				// A wire cube centred at half its size, drawn in body space, outlines the whole
				// grid from its origin.
				Gizmos.DrawWireCube(baseSize - baseSize * 0.5f, baseSize);
				
				baseColor = Color.grey;
				baseColor.a = 0.05f;
				
				for (int i = 0; i < YDimension; i++) {
					for (int j = 0; j < XDimension; j++) {
						for (int k = 0; k < ZDimension; k++) {
							var size = new Vector3(j, i, k) * 0.5f;
							
							Gizmos.color = baseColor;
							Gizmos.DrawWireCube(size + Vector3.one * 0.25f, Vector3.one * 0.5f);
						}
					}
				}

				Gizmos.matrix = Matrix4x4.identity;
				
				var worldPosition = _bodyTransform.position;
				worldPosition += Vector3.one * 0.25f;
				
				for (int i = 0; i < YDimension; i++) {
					for (int j = 0; j < XDimension; j++) {
						for (int k = 0; k < ZDimension; k++) {
							var size = new Vector3(j, i, k) * 0.5f;
							ParticleData itemData = this.getItemByPosition(size + Vector3.one * 0.25f);
							if (itemData != null && itemData.isEnabled) {
								// Sphere size shows connectivity: six enabled neighbours give a
								// radius of 0.3.
								var radius = itemData.neighborCount * 0.05f;
								Gizmos.color = Color.cyan;
								Gizmos.DrawSphere(itemData.position, radius);
							}
						}
					}
				}
			}
		}
		
		public virtual void Update()
		{
			// Skips animation while time is paused.
			if (Time.deltaTime == 0) {
				return;
			}
			
			for (int i = 0; i < this._avatarDataParticles.Length; i++) {
				var particleData = this._avatarDataParticles[i];
				if (particleData.isEnabled && particleData.isAnimated) {
					particleData.animationTime = Mathf.Clamp01(particleData.animationTime + particleData.animationTimeIncrement * Time.deltaTime);
					// Squaring the progress makes each frame's pull toward the target grow over
					// time; for example, an increment of 0.4 gives t 0.4 and a lerp of 0.16 after
					// one second.
					var lerp = particleData.animationTime * particleData.animationTime;
					particleData.transform.localPosition = Vector3.Lerp(particleData.transform.localPosition, particleData.originalPosition, lerp);
					particleData.transform.localRotation = Quaternion.Lerp(particleData.transform.localRotation, particleData.originalRotation, lerp);
					// Snaps the piece into its exact pose at 0.75, so the clamp at 1 is never
					// reached in practice.
					if (particleData.animationTime > 0.75f) {
						particleData.transform.localPosition = particleData.originalPosition;
						particleData.transform.localRotation = particleData.originalRotation;
						particleData.isAnimated = false;
					}
				}
			}
			
			for (int i = 0; i < this._suspensionDataParticles.Length; i++) {
				var particleData = this._suspensionDataParticles[i];
				if (particleData.isEnabled && particleData.isAnimated) {
					particleData.animationTime = Mathf.Clamp01(particleData.animationTime + particleData.animationTimeIncrement * Time.deltaTime);
					var lerp = particleData.animationTime * particleData.animationTime;
					particleData.transform.localPosition = Vector3.Lerp(particleData.transform.localPosition, particleData.originalPosition, lerp);
					particleData.transform.localRotation = Quaternion.Lerp(particleData.transform.localRotation, particleData.originalRotation, lerp);
					if (particleData.animationTime > 0.65f) {
						particleData.transform.localPosition = particleData.originalPosition;
						particleData.transform.localRotation = particleData.originalRotation;
						particleData.isAnimated = false;
					}
				}
			}
			
			for (int i = 0; i < this._particleDataList.Count; i++) {
				var particleData = this._particleDataList[i];
				if (particleData.isEnabled && particleData.isAnimated) {
					particleData.animationTime = Mathf.Clamp01(particleData.animationTime + particleData.animationTimeIncrement * Time.deltaTime);
					var lerp = particleData.animationTime * particleData.animationTime;
					particleData.transform.localPosition = Vector3.Lerp(particleData.transform.localPosition, particleData.originalPosition, lerp);
					// Body pieces return to identity rotation rather than their recorded rotation.
					particleData.transform.localRotation = Quaternion.Lerp(particleData.transform.localRotation, Quaternion.identity, lerp);
					if (particleData.animationTime > 0.75f) {
						particleData.transform.localPosition = particleData.originalPosition;
						particleData.transform.localRotation = Quaternion.identity;
						particleData.isAnimated = false;
					}
				}
			}
		}
	}
}
