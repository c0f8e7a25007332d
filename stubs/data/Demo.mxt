<MapDocument focus="0">
  <Map name="Layers" spatialReference="Demo grid (m)" extent="POLYGON ((0 0, 1000 0, 1000 700, 0 700, 0 0))">
    <Layer name="Hydrants" workspace="demo-data.xml" featureClass="HYDRANTS" />
    <Layer name="Roads" workspace="demo-data.xml" featureClass="ROADS" />
    <Layer name="Parcels" workspace="demo-data.xml" featureClass="PARCELS" />
  </Map>
</MapDocument>