/*
 * Applies the selected tile texture to house surfaces and handles mouse clicks and drags on them,
 * reached by other scripts through the static UserTexture set in Awake. SetSelectTexture and
 * SetCutTexture hand a texture and tile size to ConventionController. Update reads mouse press,
 * hold and release to rotate or move objects on the "Pinhua" layer, to shift or rotate surface
 * textures, to highlight drop targets during product drags, or to apply textures through
 * GroupSetTex and SetNewTex. SetNewTex stores a signature string per object to skip repeated work,
 * and saves before and after ModePaving snapshots in ProZhuan and NextZhuan, which UndoModePaving
 * and ReductionModePaving reapply.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using DrawHome;

public class TextureController : MonoBehaviour
{
	/// <summary>
	/// Copied onto SelectTexture's name and embedded in the convention texture name, so it must be
	/// set before SetSelectTexture is called.
	/// </summary>
	public string SelectTextureName = string.Empty;
	[System.NonSerialized]
	public bool BreakUp = false;
	/// <summary>
	/// Chooses where SetNewTex gets its texture: the convention texture for Convention, the
	/// irregular controller's texture for Irregular.
	/// </summary>
	public PavingMethod PavingType;
	public Texture2D SelectTexture;
	public float speed = 2.0f;
	/// <summary>
	/// Tile size passed in with each texture; SetNewTex divides 1000 by it to get repeat counts.
	/// </summary>
	public int width, height;
	Ray ray;
	RaycastHit hit;
	/// <summary>
	/// Assigned in Awake; if several instances wake, the last one wins.
	/// </summary>
	public static TextureController UserTexture;
	[System.NonSerialized]
	public bool IsMove = false;
	[System.NonSerialized]
	public bool IsRotate = false;
	/// <summary>
	/// offsetX and offsetY add up wall texture drag across frames of one press and are zeroed on
	/// release.
	/// </summary>
	float offsetX = 0;
	float offsetY = 0;
	/// <summary>
	/// Keyed by object name; holds the convention width and height scale last applied to objects
	/// listed in HaveZhuanFeng.
	/// </summary>
	public System.Collections.Hashtable ZFScaleList = new System.Collections.Hashtable ();
	string TexName;
	public ProductModel PM;
	Vector2 TempScale;
	/// <summary>
	/// Object name mapped to the signature string of its last applied paving; a matching signature
	/// makes SetNewTex skip the object, and undo or redo restores the entry.
	/// </summary>
	private Dictionary<string,string> PavingProperties = new Dictionary<string, string> ();
	/// <summary>
	/// ProZhuan holds the snapshot taken just before the last paving change, NextZhuan the one
	/// taken just after; both are ModePaving values cast back on undo and redo.
	/// </summary>
	public object ProZhuan;
	public object NextZhuan;
	/// <summary>
	/// Appended to the name of each product block CreatProductMode spawns, then incremented.
	/// </summary>
	[System.NonSerialized]
	public int Index=0;
	/// <summary>
	/// Texture offset captured at mouse press; drag offsets are added to it rather than to the
	/// current offset.
	/// </summary>
	Vector2 oldMainTextureOffset = new Vector2 ();
	/// <summary>
	/// Vector3.zero here and Vector2.zero on the next field mean no drag start point has been
	/// recorded yet.
	/// </summary>
	Vector3 OldMovePosition = Vector3.zero;
	Vector2 OldMoveScreenPosition = Vector2.zero;
	/// <summary>
	/// World position of the dragged "pinhua" object at press time; drag deltas are added to this.
	/// </summary>
	Vector3 MoveGOPosition = new Vector3 ();
	/// <summary>
	/// The object being moved, rotated or highlighted; set on press or during a product drag and
	/// read by EndProductDrag.
	/// </summary>
	public GameObject MoveGO;

	void Awake ()
	{
		UserTexture = this;
	}

	void OnDestroy ()
	{
		SelectTexture = null;
		ProZhuan = null;
		NextZhuan = null;
	}
	//拼花控制铺贴方式
	public void SetSelectTexture (Texture2D Tex, int w, int h)
	{
		// Switches QuanjingBtn off so Update, which ignores presses while it is on, accepts clicks
		// on the surfaces again.
		UIController.UIObject.QuanjingBtn.isOn = false;
		Resources.UnloadUnusedAssets ();
		SelectTexture = Tex;
		SelectTexture.name = SelectTextureName;
		#region 房屋设计逻辑
		// Textures only reach ConventionController for "public" products; other product types just
		// keep SelectTexture.
		if (LoadProduct.LoadProductObject.ProductType == "public") {//产品是标Public产品的时候
			// In "cg01" mode a mipmapped copy becomes the convention texture, named with
			// "@"-separated fields, and the size is stored without rebuilding the render texture;
			// other modes rebuild the render texture only when the size changed, then pass the
			// texture on.
			if (ConventionController.UserConvention.CvMode.name == "cg01") {
				ConventionController.UserConvention.ConventionTexture = ImageTool.ApplyTextureOfMips (SelectTexture);
				ConventionController.UserConvention.ConventionTexture.name = "常规铺贴@cg01@" + SelectTextureName;
				this.width = w;
				this.height = h;
			} else {
				if (this.width != w || this.height != h) {
					this.width = w;
					this.height = h;
					ConventionController.UserConvention.CreatRenderTexture (this.width, this.height);
				}
				ConventionController.UserConvention.setModeTexture (SelectTexture);
			}
		}
		#endregion
	}
	/// <summary>
	/// 设置剪裁后的产品贴图
	/// </summary>
	public void SetCutTexture (Texture2D Tex, int w, int h)
	{
		UIController.UIObject.QuanjingBtn.isOn = false;
		Resources.UnloadUnusedAssets ();
		#region 房屋设计逻辑
		if (LoadProduct.LoadProductObject.ProductType == "public") {//产品是标Public产品的时候
			if (ConventionController.UserConvention.CvMode.name == "cg01") {
				ConventionController.UserConvention.ConventionTexture = ImageTool.ApplyTextureOfMips (Tex);
				// Same as SetSelectTexture, but the cut texture is used directly and ZFInformation
				// is appended as a fourth name field.
				ConventionController.UserConvention.ConventionTexture.name = "常规铺贴@cg01@" + SelectTextureName + "@" + ConventionController.UserConvention.ZFInformation;
				this.width = w;
				this.height = h;
			} else {
				if (this.width != w || this.height != h) {
					this.width = w;
					this.height = h;
					ConventionController.UserConvention.CreatRenderTexture (this.width, this.height);
				}
				ConventionController.UserConvention.setModeTexture (Tex);
			}
		}
		#endregion
	}

	/// <summary>
	/// Each frame takes one branch: press, hold or release; because of the else-if chain the press
	/// frame never runs the hold logic.
	/// </summary>
	void Update ()
	{
		if (Input.GetMouseButtonDown (0)) {
			// Clicks are dropped while a UI element is under the pointer, QuanjingBtn is on, or
			// another drawing or creation mode is active.
			if (MouseInput.IsMove || PinhuaController.UserController.CreatPinhua || UIController.UIObject.QuanjingBtn.isOn
				    || IPointerOverUI.Instance.IsPointerOverUIObject () || DrawWaveLineController.Init != null) {
				return;
			}
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			// The "Pinhua" layer is tested first; a hit tagged "pinhua" consumes the click so the
			// house surface behind it is not touched.
			if (Physics.Raycast (ray, out hit, 100, 1 << LayerMask.NameToLayer ("Pinhua"))) {
				if (hit.collider.tag == "pinhua") {
					if (IsRotate) {
						// Rotation toggles: a y angle of 90 or more goes to 0, anything less goes
						// to 90, keeping x and zeroing z.
						if (hit.transform.rotation.eulerAngles.y >= 90) {
							hit.collider.transform.rotation = Quaternion.Euler (hit.collider.transform.eulerAngles.x, 0.0f, 0.0f);
						} else {
							hit.collider.transform.rotation = Quaternion.Euler (hit.collider.transform.eulerAngles.x, 90.0f, 0.0f);
						}
					}
					// Remembers the object and its position so the hold branch can drag it.
					if (IsMove) {
						MoveGO = hit.collider.gameObject;
						MoveGOPosition = MoveGO.transform.position;
					}
					return;
				} else {
					// In move or rotate mode, a hit on this layer without the "pinhua" tag clears
					// the target and ends the click.
					if (IsRotate || IsMove) {
						MoveGO = null;
						Debug.Log ("ss:" + hit.collider.name);
						return;
					}
				}
			}
			#region 铺贴模块
			if (Physics.Raycast (ray, out hit, 100, 1 << LayerMask.NameToLayer ("House"))) {
				if (PM == ProductModel.Paving) {
						Debug.Log (hit.collider.name);
						MoveGO = hit.collider.gameObject;
						// Edge strips ("bodaxian") and "huapian" objects are excluded from texture
						// move and rotate.
						if (hit.collider.tag != "bodaxian" && hit.collider.tag != "huapian") {
							if (IsMove) {
								// The hold branch adds its drag offset to this saved value;
								// MouseMoveClass.Initialize is also called here.
								oldMainTextureOffset = hit.collider.GetComponent<Renderer> ().material.mainTextureOffset;
								MouseMoveClass.Initialize ();
							} else if (IsRotate) {
								// Each rotate click steps _Angle by about a quarter of pi: 0 to
								// 0.7854 to 1.571 to 2.356 and back to 0; e.g. 1.571 becomes
								// 2.356, and any value outside the cycle becomes 0.
								float Angle = hit.collider.GetComponent<Renderer> ().material.GetFloat ("_Angle");
								float NewAngle = 0;
								if (Angle == 0) { NewAngle = 0.7854f; }
								if (Angle == 0.7854f) { NewAngle = 1.571f; }
								if (Angle == 1.571f) { NewAngle = 2.356f; }
								if (Angle == 2.356f) { NewAngle = 0; }
							
							
								hit.collider.GetComponent<Renderer> ().material.SetFloat ("_Angle", NewAngle);
							}
						}
						// A plain click with neither mode on applies the current texture, to the
						// whole group when the target belongs to one.
						if (!IsMove && !IsRotate) {
							GroupSetTex (hit.collider.gameObject);
						}
				} else if (PM == ProductModel.Creat) {
					// In creation mode, only "wall", "floor" and "beijingqiang" hits create an
					// object at the hit.
					if (hit.collider.tag == "wall" || hit.collider.tag == "floor"|| hit.collider.tag == "beijingqiang") {
						HPController.Init.CreatHP (hit);
					}
				}
			}
		#endregion
		/* 拖拽产品 */
		} else if (Input.GetMouseButton (0)) {
			// During a product drag, the house surface under the pointer is tinted SelectModeColor
			// and the previous one restored; leaving the layer clears the target.
			if (ProductDrag.IsDrag) {
				ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				if (Physics.Raycast (ray, out hit, 100, 1 << LayerMask.NameToLayer ("House"))) {
					if (hit.collider != null) {
						if (MoveGO != null) {
							if (hit.collider.gameObject != MoveGO) {
								ResetGOColor (MoveGO);
								MoveGO = hit.collider.gameObject;
								MoveGO.GetComponent<MeshRenderer> ().material.color = GlobalClass.SelectModeColor;
							}
						} else {
							MoveGO = hit.collider.gameObject;
							MoveGO.GetComponent<MeshRenderer> ().material.color = GlobalClass.SelectModeColor;
						}
					} else {
						ResetGOColor (MoveGO);
						MoveGO = null;
					}
				} else {
					ResetGOColor (MoveGO);
					MoveGO = null;
				}
			} else {
				// Unlike the press branch, this guard does not check MouseInput.IsMove or
				// DrawWaveLineController.
				if (PinhuaController.UserController.CreatPinhua || UIController.UIObject.QuanjingBtn.isOn
                    || IPointerOverUI.Instance.IsPointerOverUIObject ())
                    return;
                if (IsMove) {
					ray = Camera.main.ScreenPointToRay (Input.mousePosition);
					if (Physics.Raycast (ray, out hit, 100, 1 << LayerMask.NameToLayer ("House")) && MoveGO != null) {
						// The first hold frame records the hit point; later frames move the object
						// by hit delta from that start, keeping its height and refusing positions
						// that project off screen. Example: start hit (1,0,1), current (1.5,0,1),
						// object began at (2,0,3), so it moves to (2.5, y, 3).
						if (MoveGO.layer == LayerMask.NameToLayer ("Pinhua")) {
							if (OldMovePosition == Vector3.zero) {
								OldMovePosition = hit.point;
							} else {
								Vector3 NewPoint = hit.point;
								Vector3 NewDistance = NewPoint - OldMovePosition;
								Vector3 MoveNewPosition = NewDistance + MoveGOPosition;
								Rect ScreenRect = new Rect (0.0f, 0.0f, Screen.width, Screen.height);
								Vector3 MoveScreenPosition = Camera.main.WorldToScreenPoint (MoveNewPosition);
								if (ScreenRect.Contains (MoveScreenPosition)) {
									MoveGO.transform.position = new Vector3 (MoveNewPosition.x, MoveGO.transform.position.y, MoveNewPosition.z);
								}
							}
						} else if (PM == ProductModel.Paving) {//铺贴产品模式下移动
							// On floors the hit is taken in the parent's local space and the total
							// delta from the press point is rotated by _Angle and multiplied by
							// tiling. Example: angle 0, delta x 0.2, tiling (2,2) gives offset
							// (0.4,0), subtracted when DrawController.Init exists and added
							// otherwise.
							float Angle = MoveGO.GetComponent<Renderer> ().material.GetFloat ("_Angle");
                                if (hit.collider.gameObject.tag == "floor") {
									if (OldMovePosition == Vector3.zero) {
										OldMovePosition = MoveGO.transform.parent.InverseTransformPoint (hit.point);
									} else {
										Vector3 NewPoint = MoveGO.transform.parent.InverseTransformPoint (hit.point);
										Vector3 Distance = NewPoint - OldMovePosition;
										Vector2 Offset = new Vector2 (Distance.x * Mathf.Cos (Angle) - Distance.z * Mathf.Sin (Angle), (Distance.x * Mathf.Sin (Angle) + Distance.z * Mathf.Cos (Angle)));
										Vector2 scale = MoveGO.GetComponent<Renderer> ().material.mainTextureScale;
										Offset = new Vector2 (Offset.x * scale.x, Offset.y * scale.y);

										if (DrawController.Init!=null) {//户型设计
											MoveGO.GetComponent<Renderer> ().material.mainTextureOffset = oldMainTextureOffset - Offset;
										} else {
											MoveGO.GetComponent<Renderer> ().material.mainTextureOffset = oldMainTextureOffset + Offset;
										}
									}
								} else {
									// On other surfaces the hit is rotated so the normal maps to
									// Vector3.back, putting the face in the x-y plane; each
									// frame's delta size is signed by the screen mouse direction
									// and summed into offsetX/offsetY, and the start points
									// advance every frame.
									Vector3 n = hit.normal;
									Vector2 MousePosition = Input.mousePosition;
									if (OldMovePosition == Vector3.zero || OldMoveScreenPosition == Vector2.zero) {
										OldMovePosition = Quaternion.FromToRotation (Vector3.back, n) * hit.point;
										OldMoveScreenPosition = Input.mousePosition;
									} else {
										Vector2 _sign = MousePosition - OldMoveScreenPosition;
										_sign = new Vector2 (Mathf.Sign (_sign.x), Mathf.Sign (_sign.y));
										Vector3 NewPoint = Quaternion.FromToRotation (Vector3.back, n) * hit.point;
										Vector2 Distance = NewPoint - OldMovePosition;

										offsetX -= Mathf.Abs (Distance.x) * _sign.x;
										offsetY -= Mathf.Abs (Distance.y) * _sign.y;
										Vector2 Offset = new Vector2 ((offsetX * Mathf.Cos (Angle) - offsetY * Mathf.Sin (Angle)), (offsetX * Mathf.Sin (Angle) + offsetY * Mathf.Cos (Angle)));
										Vector2 scale = MoveGO.GetComponent<Renderer> ().material.mainTextureScale;
										// Background walls divide tiling by their bounds size to
										// get a per-unit rate, using x when wider than 1 and z
										// otherwise; e.g. width 3 with tiling 1.5 gives 0.5.
										if (MoveGO.tag == "beijingqiang") {//背景墙按实际尺寸换算缩放
											Vector3 size = hit.collider.GetComponent<MeshRenderer> ().bounds.size;
											if (size.x > 1) {
												scale.x = 1f / (size.x / scale.x);
											} else {
												scale.x = 1f / (size.z / scale.x);
											}
											scale.y = 1f / (size.y / scale.y);
										}
										Offset = new Vector2 (Offset.x * scale.x, Offset.y * scale.y);
										MoveGO.GetComponent<Renderer> ().material.mainTextureOffset = oldMainTextureOffset + Offset;
										OldMoveScreenPosition = MousePosition;
										OldMovePosition = NewPoint;
									}
								}
						}
					}
				}

			}
		} else if (Input.GetMouseButtonUp (0)) {
			// Clearing drag state here makes the next press start a fresh drag rather than
			// continuing from old points.
			OldMovePosition = Vector3.zero;
			OldMoveScreenPosition = Vector2.zero;
			offsetX = 0;
			offsetY = 0;
			ResetGOColor (MoveGO);
		}
	}

	/// <summary>
	/// Objects on the "Pinhua" layer keep their color; "huapian" objects reset through HPEntity and
	/// others turn white.
	/// </summary>
	void ResetGOColor (GameObject GO)
	{
		if (GO != null && GO.layer != LayerMask.NameToLayer ("Pinhua")) {
			if (GO.tag == "huapian") {
				GO.GetComponent<HPEntity> ().ResetColor ();
			} else {
				GO.GetComponent<MeshRenderer> ().material.color = Color.white;
			}
			GO = null;
		}
	}

	/// <summary>
	/// In creation mode a drop spawns a product block; otherwise the drop target and its group
	/// receive the texture.
	/// </summary>
	public void EndProductDrag ()
	{
		if (MoveGO != null && PM == ProductModel.Creat) {//创意模式下拖出产品块
			CreatProductMode ();
			ResetGOColor (MoveGO);
			return;
		}
		if (MoveGO != null) {
			GroupSetTex (MoveGO);
			ResetGOColor (MoveGO);
		}
	}

	/// <summary>
	/// 在拖放的位置创建一块产品(Product+序号)
	/// </summary>
	void CreatProductMode ()
	{
		// Places the block using the hit field from the last raycast in Update, and gives its
		// "Zhuan" child the selected texture, parented beside ModeClass.
		GameObject temp = Instantiate (Resources.Load ("Prefabs/ProductModeBase") as GameObject);
		temp.name = "Product" + Index.ToString ();
		Index++;
		Material mat = temp.transform.Find ("Zhuan").GetComponent<MeshRenderer> ().material;
		mat.mainTexture = SelectTexture;
		temp.transform.SetParent (ModeStaticClass.ModeClass.transform.parent);
		temp.GetComponent<DragMode> ().SetUp (hit);
	}

	public void GroupSetTex (GameObject Mode)
	{
		// Unless BreakUp is set, hitting any member of ModeClass.Group retextures every member,
		// including the hit object.
		if (!BreakUp) {
			if (ModeStaticClass.ModeClass.Group.Contains (Mode)) {
				for (int i = 0; i < ModeStaticClass.ModeClass.Group.Count; i++) {
					SetNewTex (ModeStaticClass.ModeClass.Group [i]);
				}
			} else {
				SetNewTex (Mode);
			}
		} else {
			SetNewTex (Mode);
		}
	}

	#region 设置贴图
	void SetNewTex (GameObject _target)
	{
		// Edge strips are handed to BodaxianController and get no signature or undo snapshot here.
		if (_target.tag == "bodaxian") {
			BodaxianController.Init.ChangeTexture (_target, SelectTexture);
			return;
		}
		Texture2D texture = null;
		float WidthScaleValue = 0, HeightScaleValue = 0;
		int width = 0, height = 0;
		string _changeProperty = string.Empty;
		// For non-"public" products the texture stays null and sizes stay 0, so only the "yaoxian"
		// and "beijingqiang" product branches below can succeed.
		if (LoadProduct.LoadProductObject.ProductType == "public") {//房屋设计模式下的逻辑
			if (PavingType == PavingMethod.Convention) {//常规铺贴
				if (ConventionController.UserConvention.ConventionTexture != null) {
					texture = ConventionController.UserConvention.ConventionTexture;
				} else {
					texture = ConventionController.UserConvention.CreatConventionTexture ();
				}
				if (texture != null) {
					TempScale = new Vector2 (ConventionController.UserConvention.WidthScale, ConventionController.UserConvention.HeightScale);
					WidthScaleValue = ConventionController.UserConvention.WidthScale;
					HeightScaleValue = ConventionController.UserConvention.HeightScale;
					width = this.width;
					height = this.height;
					// For names in HaveZhuanFeng the scale is stored in ZFScaleList, SetZhuanFeng
					// runs, and _OpenZF is set to 0 when ModeNoZhuanFeng is false and 1 when true.
					if (ModeStaticClass.ModeClass.HaveZhuanFeng.Contains (_target.name)) {
						if (!ZFScaleList.Contains (_target.name)) {
							ZFScaleList.Add (_target.name, TempScale);
						} else {
							ZFScaleList [_target.name] = TempScale;
						}
						ZFController.Init.SetZhuanFeng (_target);
						if (!ConventionController.UserConvention.ModeNoZhuanFeng) {
							_target.GetComponent<MeshRenderer> ().material.SetFloat ("_OpenZF", 0);
						} else {
							_target.GetComponent<MeshRenderer> ().material.SetFloat ("_OpenZF", 1);
						}
					}
				} else {
					return;
				}
			} else if (PavingType == PavingMethod.Irregular) {//异形铺贴
				texture = IrregularController.UserIrregular.IrregularTexture;
				_changeProperty = IrregularController.UserIrregular.IrregularCN;
				if (texture != null) {
					if (ModeStaticClass.ModeClass.HaveZhuanFeng.Contains (_target.name)) {
						_target.GetComponent<MeshRenderer> ().material.SetFloat ("_OpenZF", 0);
					}
					WidthScaleValue = IrregularController.UserIrregular.SizeScaleValue;
					HeightScaleValue = IrregularController.UserIrregular.SizeScaleValue;
					width = IrregularController.UserIrregular.Width;
					height = IrregularController.UserIrregular.Height;
				} else {
					return;
				}
			}
		}
		// Adds an empty signature so the later lookups cannot miss; since every signature ends in
		// a Vector2 string, the first application always differs and runs.
		if (!PavingProperties.ContainsKey (_target.name)) {
			PavingProperties.Add (_target.name, string.Empty);
		}
		switch (_target.tag) {
		case "wall":
		case "huapian":
		case "floor":
			if (LoadProduct.LoadProductObject.ProductType == "public") {
				// Repeat counts are 1000 over the scaled tile size; e.g. a 600 by 300 tile at
				// scale 1 gives 1.667 by 3.333.
				float wScale = 1000f / (width * WidthScaleValue);
				float hScale = 1000f / (height * HeightScaleValue);
				// The signature joins name, mode, seam color index, texture name and scale, so
				// reapplying identical settings does nothing.
				_changeProperty += _target.name + ConventionController.UserConvention.CvMode.name + ConventionController.UserConvention.ZFColorIndex.ToString () + texture.name + new Vector2 (wScale, hScale).ToString ();
				if (_changeProperty != PavingProperties [_target.name]) {
					// Snapshots taken before and after the change feed undo and redo; the undo
					// button is enabled and HuanyuanBtn disabled.
					ProZhuan = RecordModePaving (_target, true);//记录铺贴参数 True代表记录材质，False不记录材质
					PavingProperties [_target.name] = _changeProperty;
					texture.wrapMode = TextureWrapMode.Repeat;
					_target.GetComponent<MeshRenderer> ().material.mainTexture = texture;
					HPCenter hpc = _target.GetComponent<HPCenter> ();
					// HPCenter objects get the scaled tile size itself rather than a repeat count.
					if (hpc != null) {
						hpc.SetMainTextureScale (new Vector2 (width * WidthScaleValue, height * HeightScaleValue));
					} else {//普通物体添加
						_target.GetComponent<MeshRenderer> ().material.mainTextureScale = new Vector2 (wScale, hScale);
					}
					if (ModeStaticClass.ModeClass.HaveZhuanFeng.Contains (_target.name)) {
						// The _ZhuanFeng vector uses the unscaled tile size stored on this
						// component.
						float _wScale = 1000f / this.width;
						float _hScale = 1000f / this.height;
						_target.GetComponent<MeshRenderer> ().material.SetVector ("_ZhuanFeng", new Vector2 (_wScale, _hScale));
					}
					NextZhuan = RecordModePaving (_target, true);//记录铺贴参数 True代表记录材质，False不记录材质
					UIController.UIObject.ChexiaoBtn.interactable = true;
					UIController.UIObject.HuanyuanBtn.interactable = false;
				}
			} else {
				UguiNoticeBox.Show ("当前产品不可用于所选位置");
			}
			break;
		#region 非常规铺贴方式
		case "yaoxian":
			if (LoadProduct.LoadProductObject.ProductType == "yaoxian") {
				// Waist lines repeat 1000 over the texture's pixel width horizontally and once
				// vertically, and the object's y scale becomes pixel height / 100, e.g. 250 px
				// gives 2.5.
				_changeProperty += _target.name + SelectTexture.name + new Vector2 (SelectTexture.width, SelectTexture.height).ToString ();
				if (_changeProperty != PavingProperties [_target.name]) {
					ProZhuan = RecordModePaving (_target, true);//记录铺贴参数 True代表记录材质，False不记录材质
					PavingProperties [_target.name] = _changeProperty;
					float wScale = 1000f / SelectTexture.width;
					_target.GetComponent<MeshRenderer> ().material.mainTexture = ImageTool.ZoomPinHuaTexture (SelectTexture);
					if (_target.GetComponent<MeshRenderer> ().material.mainTexture.name != string.Empty) {
						_target.GetComponent<MeshRenderer> ().material.mainTexture.name = "腰线@@" + _target.GetComponent<MeshRenderer> ().material.mainTexture.name; 
					}
					_target.GetComponent<MeshRenderer> ().material.mainTextureScale = new Vector2 (wScale, 1);
					if (ModeStaticClass.ModeClass.HaveZhuanFeng.Contains (_target.name)) {
						float _wScale = 1000f / this.width;
						_target.GetComponent<MeshRenderer> ().material.SetVector ("_ZhuanFeng", new Vector2 (_wScale, 1f));
					}
					float heig = SelectTexture.height / 100f;
					_target.GetComponent<Transform> ().localScale = new Vector3 (_target.GetComponent<Transform> ().localScale.x, heig, _target.GetComponent<Transform> ().localScale.z);
					NextZhuan = RecordModePaving (_target, true);//记录铺贴参数 True代表记录材质，False不记录材质
					UIController.UIObject.ChexiaoBtn.interactable = true;
					UIController.UIObject.HuanyuanBtn.interactable = false;
				}
			} else {
				UguiNoticeBox.Show ("当前产品不可用于所选位置");
			}
			break;
		case "beijingqiang":
			if (LoadProduct.LoadProductObject.ProductType == "public") {//Public Product logic
				float _width = 0, _height = 0;
				// The face width comes from bounds x when above 1, else z, times 1000. Example:
				// bounds 3 by 2.8 with a 600 by 300 tile at scale 1 gives repeats 5 and 9.333.
				if (_target.GetComponent<MeshRenderer> ().bounds.size.x > 1) {
					_width = _target.GetComponent<MeshRenderer> ().bounds.size.x * 1000;
					_height = _target.GetComponent<MeshRenderer> ().bounds.size.y * 1000;
				} else {
					_width = _target.GetComponent<MeshRenderer> ().bounds.size.z * 1000;
					_height = _target.GetComponent<MeshRenderer> ().bounds.size.y * 1000;
				}
				float value1 = _width / (width * WidthScaleValue);
				float value2 = _height / (height * HeightScaleValue);
				texture.wrapMode = TextureWrapMode.Repeat;
				_changeProperty += _target.name + ConventionController.UserConvention.CvMode.name + texture.name + new Vector2 (value1, value2).ToString ();
				if (_changeProperty != PavingProperties [_target.name]) {
					ProZhuan = RecordModePaving (_target, true);//记录铺贴参数 True代表记录材质，False不记录材质
					PavingProperties [_target.name] = _changeProperty;
					_target.GetComponent<MeshRenderer> ().material.mainTexture = texture;
					_target.GetComponent<MeshRenderer> ().material.mainTextureScale = new Vector2 (value1, value2);
					if (ModeStaticClass.ModeClass.HaveZhuanFeng.Contains (_target.name)) {
						float _wScale = _width / this.width;
						float _hScale = _height / this.height;
						_target.GetComponent<MeshRenderer> ().material.SetVector ("_ZhuanFeng", new Vector2 (_wScale, _hScale));
					}
					NextZhuan = RecordModePaving (_target, true);//记录铺贴参数 True代表记录材质，False不记录材质
					UIController.UIObject.ChexiaoBtn.interactable = true;
					UIController.UIObject.HuanyuanBtn.interactable = false;
				} 
			} else if (LoadProduct.LoadProductObject.ProductType == "beijingqiang") {
				// A "beijingqiang" product is stretched once across the wall with scale (1,1), and
				// seam drawing is turned off.
				_changeProperty += _target.name + SelectTexture.name + SelectTexture.width.ToString () + SelectTexture.height.ToString ();
				if (_changeProperty != PavingProperties [_target.name]) {
					ProZhuan = RecordModePaving (_target, true);//记录铺贴参数 True代表记录材质，False不记录材质
					PavingProperties [_target.name] = _changeProperty;
					_target.GetComponent<MeshRenderer> ().material.mainTexture = ImageTool.ApplyTextureByTexture (SelectTexture);
					if (_target.GetComponent<MeshRenderer> ().material.mainTexture.name != string.Empty) {
						_target.GetComponent<MeshRenderer> ().material.mainTexture.name = "背景墙@@" + _target.GetComponent<MeshRenderer> ().material.mainTexture.name; 
					}
					_target.GetComponent<MeshRenderer> ().material.mainTextureScale = new Vector2 (1, 1);
					if (ModeStaticClass.ModeClass.HaveZhuanFeng.Contains (_target.name)) {
						_target.GetComponent<MeshRenderer> ().material.SetFloat ("_OpenZF", 0);
					}
					NextZhuan = RecordModePaving (_target, true);//记录铺贴参数 True代表记录材质，False不记录材质
					UIController.UIObject.ChexiaoBtn.interactable = true;
					UIController.UIObject.HuanyuanBtn.interactable = false;
				}
			} else {
				UguiNoticeBox.Show ("当前产品不可用于所选位置");
			}
			break;
		#endregion
		}
		// Unloads textures that the replacements left unused.
		Resources.UnloadUnusedAssets ();
	}
	#endregion 

	#region 记录和还原铺贴方式

	/// <summary>
	/// 记录当前模型的铺贴数据
	/// </summary>
	public ModePaving RecordModePaving (GameObject mode, bool IsTexture)
	{
		// With IsTexture false, local scale, texture and signature stay default; with it true the
		// signature must already exist, which SetNewTex ensures.
		ModePaving mp = new ModePaving ();
		mp.ModeName = mode.name;//记录模型名称
		if (IsTexture) {
			mp.ModeLocalScale = mode.transform.localScale;//记录模型局部坐标
			mp.ModeTexture = mode.GetComponent<MeshRenderer> ().material.mainTexture;//记录模型纹理信息
			mp.PavingPropertie = PavingProperties [mode.name];
		}
		mp.Meshenable = mode.GetComponent<MeshRenderer> ().enabled;
		mp.Tiling = mode.GetComponent<MeshRenderer> ().material.mainTextureScale;//记录模型纹理缩放信息
		mp.Offset = mode.GetComponent<MeshRenderer> ().material.mainTextureOffset;//记录模型纹理偏移信息
		return mp;
	}

	/// <summary>
	/// 撤销模型铺贴
	/// </summary>
	public void UndoModePaving ()
	{
		// Finds the object by name under ModeClass's parent and restores every recorded field,
		// including its signature; a second undo reapplies the same snapshot.
		if (ProZhuan != null) {
			ModePaving mp1 = (ModePaving)this.ProZhuan;
			GameObject GOy = ModeStaticClass.ModeClass.transform.parent.Find (mp1.ModeName).gameObject;
			GOy.GetComponent<MeshRenderer> ().material.mainTexture = mp1.ModeTexture;
			GOy.GetComponent<MeshRenderer> ().enabled = mp1.Meshenable;
			GOy.GetComponent<MeshRenderer> ().material.mainTextureScale = mp1.Tiling;
			GOy.GetComponent<MeshRenderer> ().material.mainTextureOffset = mp1.Offset;
			GOy.transform.localScale = mp1.ModeLocalScale;
			this.PavingProperties [mp1.ModeName] = mp1.PavingPropertie;
		}
	}

	/// <summary>
	/// 还原模型铺贴
	/// </summary>
	public void ReductionModePaving ()
	{
		if (ProZhuan != null) {
			// Reapplies the after-change snapshot in NextZhuan the same way undo applies ProZhuan.
			ModePaving mp1 = (ModePaving)this.NextZhuan;
			GameObject GOy = ModeStaticClass.ModeClass.transform.parent.Find (mp1.ModeName).gameObject;
			GOy.GetComponent<MeshRenderer> ().material.mainTexture = mp1.ModeTexture;
			GOy.GetComponent<MeshRenderer> ().enabled = mp1.Meshenable;
			GOy.GetComponent<MeshRenderer> ().material.mainTextureScale = mp1.Tiling;
			GOy.GetComponent<MeshRenderer> ().material.mainTextureOffset = mp1.Offset;
			GOy.transform.localScale = mp1.ModeLocalScale;
			this.PavingProperties [mp1.ModeName] = mp1.PavingPropertie;
		}
	}
	#endregion
}
