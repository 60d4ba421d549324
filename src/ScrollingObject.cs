/*
 * Scrolls a background element at a speed tied to the hero's, but only in the Game, PreFinish and
 * Finish states. A looping element slides its material's texture offset; any other element moves
 * its transform left, or right when reversed, until it leaves the screen. Each Hero.OnSpeed event
 * recomputes the speed, and Game.OnReset restores the direction, clears the zone modifier and puts
 * back the starting offset or position.
 */
using UnityEngine;

public class ScrollingObject : MonoBehaviour
{
	public float percentSpeed = 100;					// процент от скорости Хироэ
	public float selfSpeed;								// собственная скорость
	public bool loop = true;
	public bool needDisable = true;
    public bool keepForReset = false;
	public bool reverse = false;
	public bool zoneChanging = true;
	public bool useLocalPosition = false;
	public Vector2 textureOffset = new Vector2(0f, 0f);
	public Vector2 textureScale = new Vector2(1, 1);

	string shaderName = "Unlit/Transparent";
	float modifierSpeed = 0;
	float speed;
	float width = 1024;
	int direction = 1;

	Renderer mainRenderer;

	tk2dSpriteFromTexture sTexture;
	Vector2 offset;
	Texture texture;
	Vector3 offsetVec;
	Vector3 startingPosition;

	void Awake()
	{
		// Subscribed in Awake rather than OnEnable so that objects switched off by keepForReset
		// still hear the reset and reactivate; OnDestroy unsubscribes.
		Game.OnReset += Reset;

		if (!mainRenderer)
			mainRenderer = GetComponent<Renderer>() ?? GetComponent<MeshRenderer>() ?? GetComponentInChildren<Renderer>() ?? GetComponentInChildren<MeshRenderer>();

		sTexture = GetComponent<tk2dSpriteFromTexture>() ?? GetComponentInChildren<tk2dSpriteFromTexture>();

		startingPosition = useLocalPosition ? transform.localPosition : transform.position;

		if (sTexture && sTexture.texture)
		{
			// Width in world units, for example a 2048-pixel texture at 100 pixels per meter gives
			// 20.48; without a sprite texture the default 1024 stays.
			width = sTexture.texture.width / sTexture.spriteCollectionSize.pixelsPerMeter;
		}

		Reset();
	}

	void Start()
	{
		if (sTexture)
		{
			texture = sTexture.texture;
		}

		if (mainRenderer)
		{
			mainRenderer.material.shader = Shader.Find(shaderName);
			mainRenderer.material.mainTextureOffset = textureOffset;
			mainRenderer.material.mainTextureScale = textureScale;

			if (!texture)
			{
				texture = mainRenderer.material.GetTexture(0);
			}
		}	
	}

	void OnEnable()
	{
		Hero.OnSpeed += OnSpeed;
		if (zoneChanging)
			ZoneManager.OnModifierSpeedChange += ModifierSpeedChange;
	}

	void OnDisable()
	{
		Hero.OnSpeed -= OnSpeed;
		if (zoneChanging)
			ZoneManager.OnModifierSpeedChange -= ModifierSpeedChange;
	}

	void OnDestroy()
	{
		Game.OnReset -= Reset;
	}

	void ModifierSpeedChange(float _modifierSpeed)
	{
		modifierSpeed = _modifierSpeed;
	}

	void Update()
	{
		if (Game.instance)
		{
			if (Game.instance.IsState(Game.GameState.Game) || Game.instance.IsState(Game.GameState.PreFinish) || Game.instance.IsState(Game.GameState.Finish))
			{
				if (!gameObject.activeInHierarchy)
                    return;

				if (loop)
				{
					if (mainRenderer)
					{
						offset = mainRenderer.material.mainTextureOffset;
						offset.x += direction * speed * Time.deltaTime;
						mainRenderer.material.mainTextureOffset = offset;
					}
				}
				else
				{
					offsetVec = useLocalPosition ? transform.localPosition : transform.position;
					// Only the edge the object moves toward is checked, and its world x is
					// compared against half the screen width in pixels.
					if (!reverse && offsetVec.x + width < -Screen.width / 2 || reverse && offsetVec.x - width > Screen.width / 2)
					{
						// keepForReset wins over needDisable; if both are false the object stays
						// put but stops moving, because of the return.
						if (keepForReset)
						{
							gameObject.SetActive(false);
						}
						else if (needDisable)
                        {
                            Destroy(gameObject);
                        }
						return;
					}
					// Subtracting means direction 1 moves the object toward negative x.
					offsetVec.x -= direction * speed * Time.deltaTime;

					if (useLocalPosition)
					    transform.localPosition = offsetVec;
					else
					    transform.position = offsetVec;
				}
			}
		}
	}

	void OnSpeed(float heroSpeed)
	{
		// For a loop, hero speed becomes tiles per second, since one offset unit spans
		// width/textureScale.x; width 20, scale 2 and hero speed 10 give 1.
		speed = loop && texture ? heroSpeed / (width / textureScale.x) : heroSpeed;
		// The zone modifier lowers the percentage, so percentSpeed 100 with modifier 20 scales the
		// speed by 0.8, before selfSpeed is added.
		speed *= (percentSpeed - modifierSpeed) / 100;
		speed += selfSpeed;
	}

	void Reset()
	{
		direction = reverse ? -1 : 1;
		modifierSpeed = 0;

		if (loop)
		{
			offset = Vector2.zero;
			offsetVec = Vector3.zero;
			if (mainRenderer)
			{
				mainRenderer.material.mainTextureOffset = offset;
			}
		}
		else
		{
            if (keepForReset)
            {
                gameObject.SetActive(true);
            }

			if (useLocalPosition)
			    transform.localPosition = startingPosition;
			else
			    transform.position = startingPosition;
		}
	}
}
