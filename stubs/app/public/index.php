<?php
// Stand-in for the school web application: each page names CampusOne and the path asked for.
$path = htmlspecialchars(parse_url($_SERVER['REQUEST_URI'], PHP_URL_PATH));
echo "<!DOCTYPE html><title>CampusOne</title><h1>CampusOne</h1><p>Page: $path</p>\n";
