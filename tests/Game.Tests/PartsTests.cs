/*
 * Runs the game or menu scene and checks the smaller scripts: car lights and effects, scene
 * triggers, effect helpers, the mesh tool and UI widgets. Engine messages that no test input
 * produces, such as triggers, becoming invisible or drawing gizmos, are invoked directly through
 * Host.Send. Host.Send finds the method by reflection even when it is private.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PartsTests {
	[Fact]
	public void BrakingLightsTheFlaresTheTrailFireTurnsAndGearChangesFireTheMuzzles() {
		var car = Host.Drive();
		var flares = car.GetComponent<GameFlareController>().flares;
		// Braking lights every flare and turns the stop-light material on. Releasing the brake and
		// giving gas at speed 76 for four frames turns the flares off, scrolls the trail fire
		// texture and starts the first muzzle effect.
		InputController.instance.brakePressed();
		Host.Frames(1);
		Assert.All(flares, flare => Assert.True(flare.flare.GetComponent<MeshRenderer>().enabled));
		Assert.Equal(1, car.stopsRenderer.sharedMaterial.GetFloat("_On"));
		InputController.instance.brakeReleased();
		InputController.instance.gasPressed();
		var fire = car.GetComponent<CarTrailFire>().animMaterial;
		var offset = fire.mainTextureOffset;
		car.currentSpeed = 76;
		Host.Frames(4);
		Assert.All(flares, flare => Assert.False(flare.flare.GetComponent<MeshRenderer>().enabled));
		Assert.NotEqual(offset, fire.mainTextureOffset);
		Assert.True(car.muzzleParticleSystems[0].isPlaying);
	}

	[Fact]
	public void TriggersAndRenderCallbacksReachTheSceneEffects() {
		var car = Host.Drive(level: "citynight");
		Assert.True(Host.Find<LightActive>().light.activeSelf);
		var trigger = Host.Find<lightProbeTrigger>();
		var ai = Host.PlaceAI(5, 40, 0);
		// When an AI car's front collider enters the trigger, its probes are anchored in the dark
		// zone. When its back collider leaves, they move back to the light zone.
		Host.Send(trigger, "OnTriggerEnter", ai.transform.Find("front").GetComponent<Collider>());
		Assert.Same(LevelController.instance.darkZoneTransform, ai.GetComponent<Renderer>().probeAnchor);
		Host.Send(trigger, "OnTriggerExit", ai.transform.Find("back").GetComponent<Collider>());
		Assert.Same(LevelController.instance.lightZoneTransform, ai.GetComponent<Renderer>().probeAnchor);
		var water = Host.Find<DisableEffectUnderWater>();
		Host.Send(water, "OnTriggerEnter", GameObject.Find("WaterVolume").GetComponent<Collider>());
		Assert.False(water._SunShaftsEffect.enabled);
		var billboard = Host.Find<test2>();
		Host.Send(billboard, "OnBecameInvisible");
		// Becoming invisible moves the billboard's parent to z 180.
		Assert.Equal(180, billboard.transform.parent.position.z);
		var particles = Host.Find<WFX_ParticleMeshBillboard>().GetComponent<ParticleSystemRenderer>().mesh;
		var before = particles.vertices;
		// Rendering the camera must rewrite the particle mesh's vertices.
		Camera.main.Render();
		Assert.NotEqual(before, particles.vertices);
		Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		Host.Send(Host.Find<WFX_Demo_Wall>(), "OnMouseDown");
		var effect = Host.Find<WFX_Demo_DeleteAfterDelay>();
		Assert.Equal(0, effect.transform.position.y, 3);
		Assert.True(effect.transform.rotation * Vector3.forward == Vector3.up);
		// After seventy frames the spawned effect must be gone, and Unity's null check then sees
		// it as destroyed.
		Host.Frames(70);
		Assert.True(effect == null);
	}

	[Fact]
	public void EffectScriptsRunOnTheirOwn() {
		var car = Host.Drive();
		Assert.Equal(0.6f, Shader.GetGlobalFloat("_LayerStrength"));
		Assert.All(Host.Find<test3>().GetComponentsInChildren<Renderer>(), r => Assert.True(r.isPartOfStaticBatch));
		// Pressing R makes the weather system pick a forecast between 1 and 12.
		Input.PressKey(KeyCode.R);
		Host.Frames(1);
		Assert.InRange(Host.Find<UniStormWeatherSystem_C>().weatherForecaster, 1, 12);
		var light = Host.Find<WFX_LightFlicker>().GetComponent<Light>();
		// The light is sampled once per frame for twelve frames, and the samples must include both
		// on and off.
		var states = Enumerable.Range(0, 12).Select(i => { Host.Frames(1); return light.enabled; }).ToList();
		Assert.Contains(true, states);
		Assert.Contains(false, states);
		GPUCacher.cache(car.gameObject);
		Host.Frames(1);
		// The cacher's camera is expected to sit 50 units ahead of the car in z.
		Assert.Equal(car.transform.position.z + 50, GPUCacher.instance._camera.transform.position.z, 0);
	}

	[Fact]
	public void TheMeshToolDescribesSplitsFlipsMovesAndBakes() {
		Host.Load("mainmenu");
		var tool = Host.Find<MUtil_MeshMaster>();
		var mesh = tool.getMesh();
		tool.refresh();
		// The starting mesh is a quad of four vertices and two triangles.
		Assert.StartsWith("vertices: 4\ntriangles: 2\n", tool.meshDescription);
		Assert.Contains("3:(1, 0, 2)", Host.Output(tool.printVerts));
		tool.splitEdges();
		// Splitting the edges gives nine vertices and 24 indices, which is eight triangles.
		Assert.Equal((9, 24), (mesh.vertexCount, mesh.triangles.Length));
		Assert.Equal(new Vector3(-1, 0, 1), mesh.vertices[mesh.triangles[1]]);
		tool.meshEditMode = MUtil_MeshEditMode.faces;
		var triangles = mesh.triangles;
		tool.flipNormals();
		// Flipping swaps the second and third index of each triangle; the check uses the first
		// triangle.
		Assert.Equal((triangles[1], triangles[2]), (mesh.triangles[2], mesh.triangles[1]));
		tool.applyToSelection(Matrix4x4.TRS(Vector3.up, Quaternion.identity, Vector3.one));
		Assert.All(mesh.vertices, v => Assert.Equal(1, v.y));
		tool.transform.localScale = new Vector3(2, 2, 2);
		// Baking a scale of 2 into the mesh resets the transform's scale to one and doubles the
		// mesh, giving a width of 4.
		tool.bakeTransform();
		Assert.Equal((Vector3.one, 4f), (tool.transform.localScale, mesh.bounds.size.x));
		mesh.subMeshCount = 2;
		// Copying the first triangle into submesh 1 makes it overlap submesh 0.
		mesh.SetTriangles(triangles.Take(3).ToArray(), 1);
		Assert.Equal(new[] { 0 }, tool.findOverlappingSubmeshs()[1]);
	}

	[Fact]
	public void CheckboxSelectBoxLevelItemTicketsPopupAndCubemapNodeAnswer() {
		Host.Load("mainmenu");
		var sfx = GameObject.Find("Canvas/sfxCheckbox").GetComponent<Checkbox>();
		Host.Click("Canvas/sfxCheckbox");
		// After two clicks the sfx checkbox is unchecked with its off graphic shown, and the sfx
		// volume is 0 once settings close.
		Host.Click("Canvas/sfxCheckbox");
		Assert.False(sfx.isChecked);
		Assert.True(sfx.offTransform.gameObject.activeSelf && !sfx.onTransform.gameObject.activeSelf);
		Host.Click("Canvas/musicCheckbox");
		Assert.Equal(18, GameObject.Find("Canvas/musicCheckbox/knob").transform.localPosition.x);
		SettingsController.display();
		Host.Frames(1);
		Host.Click("Settings/container/quality/LOW");
		Assert.Equal(("LOW", 0), (GameObject.Find("quality").GetComponent<SelectBox>().value, DataController.instance.qualityLevel));
		Host.Click("Settings/container/close");
		Assert.Equal(0, DataController.instance.sfxVolume);
		LevelMenuController.instance.display();
		Host.Frames(1);
		Assert.All(Host.Find<LevelItem>().Items, choose => Assert.Equal("choose", choose.name));
		Host.Click("Ticketspop/container/close");
		Assert.False(Ticketspop.instance.container.activeSelf);
		Gizmos.drawn.Clear();
		// Drawing gizmos must draw exactly one icon, cNode.png.
		Host.Send(Host.Find<CubemapNode>(), "OnDrawGizmos");
		Assert.Contains("cNode.png", Gizmos.drawn.Single());
	}
}
